/// <summary>
/// Turn count and dice of the current battle, shared by one instance.
/// </summary>
public class BattleManager
{
	private static BattleManager instance = new BattleManager();

	private CharacterObject enemy;
	private int turn;

	public static BattleManager GetInstance()
	{
		return instance;
	}

	public void Init(CharacterObject ally, CharacterObject enemy)
	{
		this.enemy = enemy;
		turn = 0;
	}

	public void Upkeep()
	{
		turn++;
	}

	public int GetTurn()
	{
		return turn;
	}

	/// <summary>
	/// A die roll 0..5, one of the six attacks.
	/// </summary>
	public int GetRandom()
	{
		return RandomUtils.getInt(0, 6);
	}

	/// <summary>
	/// TURN_OUT once the turn is past the enemy's winTurn, else NONE.
	/// </summary>
	public BattleResult CleanUp()
	{
		if (enemy.winTurn < turn) {
			return BattleResult.TURN_OUT;
		}
		return BattleResult.NONE;
	}
}
