/// <summary>
/// Enums for how an audio entry picks its sub-items and whether a sub-item is a clip or another
/// item, plus one interface reporting a registered component's base class type and one flagging
/// singleton objects.
/// </summary>
public enum AudioPickSubItemMode
{
	Disabled,
	Random,
	RandomNotSameTwice,
	Sequence,
	SequenceWithRandomStart,
	AllSimultaneously,
	TwoSimultaneously,
	StartLoopSequenceWithFirst,
	RandomNotSameTwiceOddsEvens
}

public enum AudioSubItemType
{
	Clip,
	Item
}

public interface IRegisteredComponent
{
	System.Type GetRegisteredComponentBaseClassType ();
}

internal interface ISingletonMonoBehaviour
{
	bool isSingletonObject { get; }
}
