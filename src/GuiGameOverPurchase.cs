namespace StarterGame2D
{
    /// <summary>
    /// High scores in the trial version: offers the full version. Any bound input sends the player back to the main menu.
    /// </summary>
    internal class GuiGameOverPurchase : GuiThankScreen
    {
        public GuiGameOverPurchase() : base("GuiGameOverPurchase", "data\\images\\UI\\GameOverPurchaseScreen")
        {
        }
    }
}
