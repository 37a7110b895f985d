namespace StarterGame2D
{
    /// <summary>
    /// How to play. Any bound input sends the player back to the main menu.
    /// </summary>
    internal class GuiInstructions : GuiThankScreen
    {
        public GuiInstructions() : base("GuiInstructions", "data\\images\\UI\\InstructionsScreen")
        {
        }
    }
}
