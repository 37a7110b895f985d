namespace StarterGame2D
{
    /// <summary>
    /// Credits. Any bound input sends the player back to the main menu.
    /// </summary>
    internal class GuiCreditsScreen : GuiThankScreen
    {
        public GuiCreditsScreen() : base("GuiCreditsScreen", "data\\images\\UI\\CreditsScreen")
        {
        }
    }
}
