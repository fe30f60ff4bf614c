/// <summary>
/// Character indices: G1 the heroine, B1..B5 the boys, D1 the extra character. Mono is the focus code
/// that keeps every slot in focus.
/// </summary>
public enum Chidx {
	G1 = 0,
	B1 = 1,
	B2 = 2,
	B3 = 3,
	B4 = 4,
	B5 = 5,
	D1 = 6,
	Mono = 7
}
