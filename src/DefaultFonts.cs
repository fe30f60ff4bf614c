/*
 * Holds five font objects that the language manager indexes by language.
 */
using UnityEngine;

public class DefaultFonts : MonoBehaviour {
    public GameObject[] fontObjects = new GameObject[5];
}
