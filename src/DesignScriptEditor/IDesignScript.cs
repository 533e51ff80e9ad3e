namespace DesignScriptEditor
{
    /// <summary>
    /// Marks a view class made for the UI design tool (a "design script"): it holds the parts of a
    /// screen for layout and does not drive the game. Marker only: it has no members.
    /// </summary>
    public interface IDesignScript
    {
    }
}
