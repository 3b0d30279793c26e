/// <summary>
/// Marks objects whose size changes in play (a player's scale grows and shrinks back).
/// </summary>
public interface IScalable
{
}
