/// <summary>
/// Abstract base for start panels that redraw themselves through UpdateUI.
/// </summary>
public abstract class StartUI : IGUI
{
	public abstract void UpdateUI();
}
