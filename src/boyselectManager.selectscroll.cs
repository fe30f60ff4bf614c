/*
 * Runs the carousel of character cards that wraps around endlessly. Pressing starts a gesture, and
 * horizontal drag is summed until it passes scrollMount. Then a scroll clip plays, further input
 * is blocked and the confirm button is hidden. ScrollEnd moves the strip one cell from its saved
 * position, selects the neighbouring item and updates the marks, raising Onselected. The items
 * wrap: sortItems lays them out starting one cell left of the selected item, and it runs again
 * whenever the selection reaches the first or last laid-out item.
 */
using UnityEngine;
public class selectscroll : MonoBehaviour
{
	public int currentIdx = 0;
	/// <summary>
	/// The drag must pass +30 or -30 before a scroll starts.
	/// </summary>
	public float scrollMount = 30f;
	public float cellWidth = 720f;
	public int itemCount = 6;
	
	public float scrollValue = 0;

	
	public event System.Action<int> Onselected;

	public Animator anim;
	public Transform itemObj;
	Vector3 defaultItemsPosition;
	Vector3 ItemStartPos;
	
	public Transform[] items;
	public UISprite[] marks;
	public GameObject guide;
	
	private bool IsPressed = false;
	private bool IsAnimation = false;
	public GameObject selectBtn;

	public void OnDrag(Vector2 delta) {
		if(IsPressed && !IsAnimation) {
			// The sum is measured from zero at each press, so dragging right past scrollMount
			// plays scrollLeft and dragging left past it plays scrollRight.
			scrollValue += delta.x;
			scrollCheck(scrollValue);
		}
	}
	
	public void OnPress(bool isPressed) {
		if(!IsAnimation) {
			IsPressed = isPressed;
			if(isPressed)
				scrollValue = 0f;
		}
	}
	
	void scrollCheck(float value) {
		if (value > scrollMount) {
			// The strip position is saved before the clip so ScrollEnd can place the strip exactly
			// one cellWidth away from it.
			temp = itemObj.localPosition;
			IsAnimation = true;
			anim.Play(Animator.StringToHash("scrollLeft"));
			AudioController.Play ("04 select");
			selectBtn.SetActive(false);
		}
		else if (value < scrollMount * (-1)) {
			temp = itemObj.localPosition;
			IsAnimation = true;
			anim.Play(Animator.StringToHash("scrollRight"));
			AudioController.Play ("04 select");
			selectBtn.SetActive(false);
		}
	}
	
	private Vector3 temp;
	private int leftestIdx;
	private int rightestIdx;
	private void ScrollEnd(int direction) {
		int nextIdx = currentIdx;
		// A positive direction shifts the strip right and selects the previous item, which wraps,
		// so with 6 items index 0 goes to 5.
		if (direction > 0) {
			itemObj.localPosition = new Vector3(temp.x + cellWidth, temp.y, temp.z);
			nextIdx = getPrevItemIdx(currentIdx);
		}
		else {
			itemObj.localPosition = new Vector3(temp.x - cellWidth, temp.y, temp.z);
			nextIdx = getNextItemIdx(currentIdx);
		}
		IsPressed = IsAnimation = false;
		setSelected(nextIdx);
		selectBtn.SetActive (true);
		if(Singleton<DataTable>.Instance.IsFirstSeletScroll.data){
			Singleton<DataTable>.Instance.IsFirstSeletScroll.data = false;
			guide.SetActive(false);
		}
	}
	
	public void setSelected(int idx) {
		// Reaching either end of the laid-out row triggers a re-layout so the selection has
		// neighbours on both sides again.
		if (idx == leftestIdx || idx == rightestIdx)
			sortItems(idx);
		currentIdx = idx;
		setMark(idx);
		
		if (Onselected != null)
			Onselected(currentIdx);
	}
	
	private void setMark(int idx) {
		for(int i=0; i<marks.Length; i++) {
			if(idx == i)
				marks[i].spriteName = "p11_img_b_on";
			else
				marks[i].spriteName = "p11_img_b_off";
		}
	}
	
	private void sortItems(int selectIdx) {
		if (items.Length > 2) {
			itemObj.localPosition = defaultItemsPosition;
			
			int leftIdx = getPrevItemIdx(selectIdx);
			Vector3 leftPos = ItemStartPos;
			items[leftIdx].localPosition = leftPos;
			
			int nextIdx = getNextItemIdx(leftIdx);
			
			// Places each remaining item one cellWidth right of its wrap-order predecessor; with 6
			// items and 0 selected, item 5 sits at the start, followed by 0 to 4, so leftestIdx is
			// 5 and rightestIdx is 4.
			for (var i = 0; i < items.Length-1; i++) {
				items[nextIdx].localPosition = items[getPrevItemIdx(nextIdx)].localPosition + new Vector3(cellWidth, 0f, 0f);
				nextIdx = getNextItemIdx(nextIdx);
			}
			leftestIdx = leftIdx;
			rightestIdx = getPrevItemIdx(leftIdx);
		}
		else
			Debug.LogError("selectscroll setSelected array length error. 적어도 3개는 써주세용");
	}
	
	/// <summary>
	/// Wraps backwards, so 0 gives Length-1.
	/// </summary>
	int getPrevItemIdx(int idx) {
		if (idx == 0) {
			idx = items.Length;
		}
		return (idx-1);
	}
	int getNextItemIdx(int idx) {
		if (idx == items.Length - 1) {
			idx = -1;
		}
		return (idx+1);
	}

	#region MonoBehaviour
	void Start() {
		// The start slot is one cell left of item 0's placed position; it is read before sortItems
		// moves any item.
		ItemStartPos = items[0].localPosition - new Vector3(cellWidth, 0f, 0f);
		defaultItemsPosition = itemObj.localPosition;
		sortItems(currentIdx);

		if (Singleton<DataTable>.Instance.IsFirstSeletScroll.data) {
			guide.SetActive(true);
		}
	}
	#endregion
}
