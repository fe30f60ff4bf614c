using UnityEngine;

public class BCLayer : MonoBehaviour {

    public int groupId = 0;

    private BCScene _parentScene = null;

    public bool backKeyEnable = true;

    public BCScene parentScene
    {
        get { return _parentScene; }
        set { _parentScene = value; }
    }

    //#. BCScene의 AddLayer 함수에서 layer의 parentScene을 바로 변경하면 Layer의 Awake가 호출되지 않기 때문에 추가된 후 해당 함수를 호출함.
	public virtual void StartLayer()
	{

	}

    /// <summary>
    /// Detaches once; later calls do nothing because parentScene is cleared.
    /// </summary>
    public virtual void EndLayer()
    {
        if (parentScene != null)
        {
            parentScene.RemoveLayer(this);
            parentScene = null;
        }
    }
}
