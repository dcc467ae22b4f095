/// <summary>
/// Explicit layer numbers, not in declaration order: Dialog is 8, highest None 16.
/// </summary>
public enum PanelLayerType
{
	None = 16,
	Guide = 15,
	Pop = 13,
	Dialog = 8,
}
