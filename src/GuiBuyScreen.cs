namespace StarterGame2D
{
    /// <summary>
    /// Offers the full version. Any bound input sends the player back to the main menu.
    /// </summary>
    internal class GuiBuyScreen : GuiThankScreen
    {
        public GuiBuyScreen() : base("GuiBuyScreen", "data\\images\\UI\\BuyScreen")
        {
        }
    }
}
