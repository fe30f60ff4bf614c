/*
 * Stages up to three dialogue characters in left, center and right slots, each slot holding a
 * ColorObj wrapper around a Character shared from the pool. setCharacter compares the new per-slot
 * indices with those of the previous call, then loads a newcomer, moves a character already on
 * stage from its old slot, or plays a disappear. Focus is refreshed one frame later. A character
 * that disappears stays in its slot until the next setCharacter, whose checkCharacters pass
 * returns it to the pool. The animationSkip flag covers a single setCharacter call and is cleared
 * at its end.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class CharacterObj : MonoBehaviour
{
    /// <summary>
    /// Slot order matches positions and anims; moveCharacter builds animator state names from these
    /// enum names.
    /// </summary>
    public enum POS
    {
        Left = 0,
        Center = 1,
        Right = 2,
    }

    public StoryObj obj;
    public ColorObj cObj;
    public Transform[] positions;
    public Animator[] anims;
    public bool animationSkip = false;

    #region private Field

    private int prevFocus = -1;
    /// <summary>
    /// Character index per slot from the last setCharacter call, -1 for an empty slot; curInfo
    /// holds the layout of the call in progress.
    /// </summary>
    public List<int> prevInfo = new List<int>(3) { -1, -1, -1 };
    public List<int> curInfo = new List<int>(3) { -1, -1, -1 };
    private static int disappearHash = Animator.StringToHash("Disappear");
    private static int appearHash = Animator.StringToHash("Appear");
    /// <summary>
    /// Set for a slot whose character is playing its disappear animation, so setFace and setMask
    /// leave it alone; loadCharacter and moveCharacter clear it.
    /// </summary>
    private bool[] skipSetFace = new bool[3];
    private bool[] skipSetMask = new bool[3];
    #endregion

    #region public Field

    public Character[] characters = new Character[3];

    #endregion

    #region Public Methods

    public void setCharacter(string leftCh, string centerCh, string rightCh, int focus)
    {
        // An empty name means an empty slot, stored as -1.
        int lChIdx = leftCh != string.Empty ? Singleton<DataTable>.Instance.getChIndexByName(leftCh) : -1;
        int cChIdx = centerCh != string.Empty ? Singleton<DataTable>.Instance.getChIndexByName(centerCh) : -1;
        int rChIdx = rightCh != string.Empty ? Singleton<DataTable>.Instance.getChIndexByName(rightCh) : -1;

        setCharacter(lChIdx, cChIdx, rChIdx, focus);
    }

    public void setCharacter(int lChIdx, int cChIdx, int rChIdx, int focus)
    {
        // Frees slots whose character no longer matches prevInfo, such as one that finished
        // disappearing, before the new layout is compared.
        checkCharacters();

        curInfo[0] = lChIdx;
        curInfo[1] = cChIdx;
        curInfo[2] = rChIdx;

        for (int i = 0; i < prevInfo.Count; i++) // just 3
        {
            if (curInfo[i] != prevInfo[i])
            {
                if (curInfo[i] > -1) // appear
                {
                    // Each Character is a single pooled instance, so one already on stage is moved
                    // rather than loaded a second time.
                    if (!prevInfo.Contains(curInfo[i]))
                    {
                        loadCharacter(i, curInfo[i]); // new Character Appear;

                        // The new wrapper is the slot's last child: a freed one stays until the frame ends,
                        // a kept one until its move.
                        Transform ch = positions[i].GetChild(positions[i].childCount - 1);

                        if (ch != null)
                        {
                            ColorObj cObj = ch.GetComponent<ColorObj>();

                            // The newcomer's first focus change jumps ahead instead of animating
                            // from the start.
                            cObj.skipFocusAni = true;
                        }
                    }

                    else
                    {
                        // Example: prev {3,-1,5} to cur {5,3,-1}. Slot 0 takes 5 from slot 2 while
                        // 3's wrapper stays its first child. Slot 1 then takes 3 from slot 0. Slot
                        // 2 is left alone because 5 is still shown.
                        moveCharacter(prevInfo.IndexOf(curInfo[i]), i);
                    }
                }

                else if (prevInfo[i] > -1 && !curInfo.Contains(prevInfo[i]))
                {
                    removeCharacter(i);
                }
            }
        }

        for (int i = 0; i < prevInfo.Count; i++) // just 3
            prevInfo[i] = curInfo[i];

        setFocus(focus);

        if (animationSkip)
            animationSkip = false;
    }

    public void setFace(int left, int center, int right)
    {
        if (characters[0] != null && ! skipSetFace[0])
            characters[0].setFace(left);

        if (characters[1] != null && ! skipSetFace[1])
            characters[1].setFace(center);

        if (characters[2] != null && ! skipSetFace[2])
            characters[2].setFace(right);
    }

    public void setMask(int maskNum = 0)
    {
        for (int i = 0; i < characters.Length; i++)
        {
            // Only characters whose chIdx is 5 are cast to b5character and get the mask; a maskNum
            // of 1 masks and any other value unmasks.
            if (characters[i] != null && characters[i].chIdx == 5) {
                b5character b = characters[i] as b5character;

                bool isMasked = maskNum == 1 ? true : false;

                if ( ! skipSetMask[i])
                    b.setMask(isMasked);
            }
        }
    }

    #endregion

    #region private Methods

    private void loadCharacter(int pos, int chIdx)
    {
        skipSetFace [pos] = false;
        skipSetMask [pos] = false;

        // A character that the new layout still shows elsewhere stays the slot's first child until its own
        // move takes it.
        if (prevInfo[pos] < 0 || !curInfo.Contains(prevInfo[pos]))
            freeCharacter(pos);

        ColorObj cobj = Instantiate<ColorObj>(cObj);

        cobj.transform.parent = positions[pos];
        cobj.transform.localPosition = new Vector3(0f, 0f, 0f);
        cobj.transform.localScale = new Vector3(1f, 1f, 1f);

        positions[pos].gameObject.SetActive(false);

        // Indexing the dictionary throws if no pooled Character has this chIdx.
        Character ch = obj.characterPool.characterPool[chIdx];

        cobj.setObject(ch);

        if (chIdx == (int)Chidx.D1) {
            ch.transform.localScale = new Vector3 (1.05f, 1.05f, 1.05f);
        }

        characters[pos] = ch;

        ch.gameObject.SetActive(true);
        positions[pos].gameObject.SetActive(true);

        //Appear Ani
        if (animationSkip)
            anims [pos].PlayInFixedTime(appearHash, 0, anims[pos].GetCurrentAnimatorStateInfo(0).length);
        else
            anims[pos].PlayInFixedTime(appearHash);
    }

    private void moveCharacter(int from, int to)
    {
        skipSetFace [to] = false;
        skipSetMask [to] = false;

        // Freeing the target first returns its old character to the pool before this one takes the
        // slot, unless the new layout still shows it elsewhere: then it stays the slot's first child
        // until its own move takes it, so characters can trade slots.
        if (prevInfo[to] < 0 || !curInfo.Contains(prevInfo[to]))
            freeCharacter(to);

        // The wrapper being moved is the from-slot's first child; a wrapper moved in earlier in
        // this call sits after it.
        Transform ch = positions[from].GetChild(0);

        ch.parent = positions[to];

        characters[to] = ch.GetComponent<ColorObj>().ch;
        // The from-slot keeps whichever wrapper remains, for example one that just arrived in a
        // swap; otherwise it becomes empty.
        characters[from] = positions[from].childCount > 0 ? positions[from].GetChild(0).GetComponent<ColorObj>().ch : null;

        string fromPos = ((POS)from).ToString();
        string toPos = ((POS)to).ToString();

        // For example, from 2 to 0 gives "RightToLeft", which is played on the target slot's
        // animator.
        string ani = string.Format("{0}To{1}", fromPos, toPos);

        ch.localPosition = new Vector3(0f, 0f, 0f);
        ch.localScale = new Vector3(1f, 1f, 1f);

        //Move Ani
        if (animationSkip)
            anims [to].PlayInFixedTime(ani, 0, anims[to].GetCurrentAnimatorStateInfo(0).length);
        else
            anims[to].PlayInFixedTime(ani);
    }

    private void removeCharacter(int pos)
    {
        //disappear Ani
        if (animationSkip)
            anims[pos].PlayInFixedTime(disappearHash, 0, anims[pos].GetCurrentAnimatorStateInfo(0).length);
        else
        {
            // The character stays visible while it fades, so face and mask updates are blocked
            // until a load or move reuses the slot.
            skipSetFace[pos] = true;
            skipSetMask [pos] = true;
            anims[pos].PlayInFixedTime(disappearHash);
        }
    }

    private void setFocus(int focus)
    {
        StartCoroutine(setFocus_Process(focus));
    }

    private IEnumerator setFocus_Process(int focus)
    {
        // Waits a frame so wrappers destroyed this frame are gone and each slot's first child is
        // its current wrapper.
        yield return null;

        if(prevFocus != focus)
        {
            for(int i = 0; i < positions.Length; i++)
            {
                if(positions[i].childCount > 0)
                {
                    Transform ch = positions[i].GetChild(0);

                    if (ch != null)
                    {
                        ColorObj cObj = ch.GetComponent<ColorObj>();

                        // Chidx.Mono focuses every slot; otherwise slot i is lit when focus equals
                        // i+1, so focus 2 lights the center slot.
                        if(focus == (int)Chidx.Mono || (int)focus-1 == i)
                            cObj.setFocus(true);
                        else
                            cObj.setFocus(false);
                    }
                }
            }
        }
    }

    private void freeCharacter(Transform parant)
    {
        int posCount = parant.childCount;

        // Destroy takes effect at frame end, so child indices stay valid through the loop.
        for (int i = 0; i < posCount; i++)
        {
            ColorObj cObj = parant.GetChild(i).GetComponent<ColorObj>();

            if(cObj != null)
            {
                // Only the inner Character goes back to the pool object; its wrapper is destroyed.
                Transform ch = cObj.ch.transform;

                ch.parent = obj.characterPool.poolObj;   //원위치로
            }

            Destroy(cObj.gameObject);
        }
    }

    private void freeCharacter(int pos)
    {
        freeCharacter(positions[pos]);

        characters[pos] = null;
    }

    /// <summary>
    /// 애니메이션 종료 후 봐줘야 하는 캐릭터들이 존재하는지 확인합니다.
    /// </summary>
    private void checkCharacters()
    {
        // prevInfo needs one entry per slot; a length mismatch aborts the cleanup.
        if (prevInfo.Count != positions.Length)
        {
            Debug.LogError("checkCharacters Array length mismatch");
            return;
        }

        for (int i = 0; i < prevInfo.Count; i++)
        {
            // A removed character leaves characters[i] set while prevInfo[i] became -1, so it is
            // freed here.
            if (characters[i] != null && characters[i].chIdx != prevInfo[i])
                freeCharacter(i);
        }
    }
    #endregion
}
