/*
 * Shows a set of choice buttons with labels and reports the clicked index through OnChoice, and
 * again through OnClose after the close animation. setChoice resets sprites, fills labels,
 * activates the panel and records the answer index, which markAnswer later highlights and reports
 * through OnMarkAnswer.
 */
using UnityEngine;

public class Choice : MonoBehaviour
{
    public delegate void ChoiceDel(int idx);

    public ChoiceDel OnChoice;
    public EventDelegate.Callback OnAnswerBtnClick;

    public ChoiceDel OnClose;

    public ChoiceDel OnMarkAnswer;

    public string normalBtnSpriteName;
    public string answerBtnSpriteName;

    public UILabel[] ChoiceLabels;
    public System.Collections.Generic.List<UIButton> ChoiceBtn;

    public UIButton AnswerBtn;
    public GameObject answerLabel;

    private int Answer = -1;
    private int selectIdx = -1;

    public Animator anim;
    public string closeAnimationName;

    void Awake()
    {
        for (int i = 0; i < ChoiceBtn.Count; i++)
        {
            EventDelegate del = new EventDelegate(this, "choiceClicked");

            // Each button's click delegate carries the button itself as its argument, so
            // choiceClicked finds the index with IndexOf.
            EventDelegate.Parameter para = new EventDelegate.Parameter();
            para.obj = ChoiceBtn[i];
            para.expectedType = typeof(UIButton);

            del.parameters[0] = para;

            ChoiceBtn[i].onClick.Add(del);
        }
    }

    private void Reset()
    {
        for (int i = 0; i < ChoiceBtn.Count; i++)
        {
            ChoiceBtn[i].GetComponent<UISprite>().spriteName = normalBtnSpriteName;
            ChoiceBtn[i].GetComponent<UIButton>().normalSprite = normalBtnSpriteName;
        }

        if (AnswerBtn != null) {
            AnswerBtn.gameObject.SetActive (true);
            answerLabel.SetActive (true);
        }
    }

    private void setChoice(string[] choiceText)
    {
        // Labels past the given texts keep their previous text.
        for (int i = 0; i < choiceText.Length; i++)
        {
            ChoiceLabels[i].text = choiceText[i];
        }

        gameObject.SetActive(true);
    }

    public void setChoice(string[] choiceText, int answerIdx)
    {
        // Reset runs first so a previous markAnswer highlight and a hidden answer button do not
        // carry over.
        Reset();
        setChoice(choiceText);
        Answer = answerIdx;
    }
    
    public void markAnswer()
    {
        // Answer must hold a valid button index, so setChoice has to run before this.
        ChoiceBtn[Answer].GetComponent<UISprite>().spriteName = answerBtnSpriteName;
        ChoiceBtn[Answer].GetComponent<UIButton>().normalSprite = answerBtnSpriteName;

        if (AnswerBtn != null) {
            AnswerBtn.gameObject.SetActive (false);
            answerLabel.SetActive (false);
        }

        if (OnMarkAnswer != null)
            OnMarkAnswer(Answer);
    }

    public void choiceClicked(UIButton from)
    {
        // Gives -1 if the button is not in ChoiceBtn.
        selectIdx = ChoiceBtn.IndexOf(from);

        if (OnChoice != null)
        {
            OnChoice(selectIdx);
        }

		Singleton<baseObj>.Instance.playBtnSound (BtnSoundType.e_button);
    }

    public void AnswerBtnClicked()
    {
        if (OnAnswerBtnClick != null)
        {
            OnAnswerBtnClick();
        }
		Singleton<baseObj>.Instance.playBtnSound (BtnSoundType.e_button);
    }

    public void CloseChoice()
    {
        if(gameObject.activeSelf)
        {
            // Nothing plays when the panel is already hidden.
            int hash = Animator.StringToHash(closeAnimationName);

            anim.Play(hash);
        }

    }

    public void OnCloseAniEnd()
    {
        if(OnClose != null)
        {
            OnClose(selectIdx);
        }

        // The selection is cleared only after OnClose has received it.
        selectIdx = -1;
        gameObject.SetActive(false);
    }
}
