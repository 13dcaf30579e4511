using GKClient;

/// <summary>
/// What a world map cell shows on top of its tile (city, resource, monster, tower, camp...): the
/// cell layer shows the object for the cell's data and hides it when the cell changes.
/// </summary>
public interface IMapBaseObj
{
	void Show(MapCellVO vo, int moveState = -1);
	void Hide();
}
