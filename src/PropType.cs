/// <summary>
/// Prop type values; 1 is equipment, matching PropInfo.Type.
/// </summary>
public enum PropType {
	EQUIPMENT = 1
}
