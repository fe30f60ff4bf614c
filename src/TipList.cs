/// <summary>
/// Shows Tips in order, one each interval, from the first again after the last.
/// </summary>
public class TipList : RandomTip {
	protected override int NextTip() {
		return (tipIdx + 1) % Tips.Length;
	}
}
