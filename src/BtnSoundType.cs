/// <summary>
/// Chooses which click sound playBtnSound plays: button, touch or tab.
/// </summary>
public enum BtnSoundType
{
	e_button,
	e_touch,
	e_tab
}
