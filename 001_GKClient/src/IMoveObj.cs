/// <summary>
/// A map object that plays the cell's move animation: state is the cell's move state, time the
/// animation's length and height how far it rises.
/// </summary>
public interface IMoveObj
{
	void Move(int state, float time = 0.3f, float height = 10);
}
