/// <summary>
/// One prop. Equipment (Type 1) is worn in slot DecorationID (1-6, 7 the wing) and adds the five
/// stat fields to the hero; Worth ranks pieces of the same slot.
/// </summary>
public class PropInfo {
	public int Id;
	public string Name;
	public byte Type;
	public int Quality;
	public string IconPath;
	public int SuitId;
	public bool Overlap;
	public int DecorationID;
	public int Worth;
	public int SellMoney;
	public string DropModle;
	public int AttackLevel;
	public int ProtectLevel;
	public int Health;
	public int Crit;
	public int Sidestep;
}
