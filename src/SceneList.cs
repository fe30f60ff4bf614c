/// <summary>
/// Scene identifiers; the scene scripts pass their ToString names to BCSceneManager to switch
/// scenes.
/// </summary>
public enum SceneList
{
	none,
	main,
	album,
	xcollection,
	myroom,
	storycover,
	story,
	boyselect,
	datemap,
	tutorial,
	intro,
	resource,
	permission
}
