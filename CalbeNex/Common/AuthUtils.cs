namespace CalbeNex.Common
{
    /// <summary>
    /// Remembers which page (by class name) is the component the signed-in user is on; pages set
    /// it when they are built.
    /// </summary>
    public class AuthUtils
    {
        #region Properties

        public static AuthUtils Instance { get; } = new AuthUtils();

        public string AuthComponent { get; private set; }

        #endregion

        #region Methods

        public void SetAuthComponent(string componentName)
        {
            AuthComponent = componentName;
        }

        #endregion
    }
}
