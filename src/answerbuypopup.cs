/// <summary>
/// Fills each answerItem from the shop's answer data at the same index, so answerData must hold at
/// least as many entries as items.
/// </summary>
public class answerbuypopup : mLayer
{
    public answerItem[] items;

    public void setAnswerbuypopup()
    {
        Init();
    }

    void Init()
    {
        method Method = new method();
        for (int i = 0; i < items.Length; i++)
        {
            items[i].setItem(ShopManager.Instance.answerData[i]);
        }
    }

}
