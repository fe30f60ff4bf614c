/*
 * On Awake, indexes the inspector's characters by chIdx so one shared instance per index can be
 * fetched; poolObj is where freed characters are parked.
 */
using UnityEngine;
using System.Collections.Generic;

//Get Every Characters Name in this game
public class CharacterPool : MonoBehaviour {
    
    public Transform poolObj;
    public Character[] characters;

    public Dictionary<int, Character> characterPool = new Dictionary<int, Character>();

    void Awake()
    {
        for(int i = 0; i < characters.Length; i++)
        {
            // A duplicate chIdx makes Add throw.
            characterPool.Add(characters[i].chIdx, characters[i]);
        }
    }
}
