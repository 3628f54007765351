namespace CalbeNex.Common
{
    /// <summary>
    /// Platform keyboard helper.
    /// </summary>
    public interface IKeyboardHelper
    {
        /// <summary>
        /// Hides the keyboard.
        /// </summary>
        void HideKeyboard();
    }
}
