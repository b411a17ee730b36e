/// <summary>
/// What an enemy does to a cell it touches, and how strongly.
/// </summary>
public interface IEnemyAction {
	string ActionType { get; set; }
	int ActionPower { get; set; }
}
