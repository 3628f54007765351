/*
 * Holds the text and button settings for a popup: title, message, a returned message, button
 * captions and whether both buttons show. Every setter goes through ModelBase's SetProperty, so
 * each change passes through the same base handling. The class carries no DataContract attributes.
 */
namespace CalbeNex.Models.Common
{
    public class NativePopupModel : ModelBase
    {
        /// <summary>
        /// All backing fields start as null or false until they are set.
        /// </summary>
        private string _title;
        private string _returnMessage;
        private string _message;
        private string _actionButtonFirstName;
        private string _closeButtonText;
        private string _confirmButtonText;
        private bool _isBothButtonsDisplay;
        public string Title
        {
            get { return _title; }
            set { SetProperty(ref _title, value); }
        }

        public string ReturnMessage
        {
            get { return _returnMessage; }
            set { SetProperty(ref _returnMessage, value); }
        }

        public string Message
        {
            get { return _message; }
            set { SetProperty(ref _message, value); }
        }

        public string ActionButtonFirstName
        {
            get { return _actionButtonFirstName; }
            set { SetProperty(ref _actionButtonFirstName, value); }
        }

        public string CloseButtonText
        {
            get { return _closeButtonText; }
            set { SetProperty(ref _closeButtonText, value); }
        }

        public string ConfirmButtonText
        {
            get { return _confirmButtonText; }
            set { SetProperty(ref _confirmButtonText, value); }
        }
        /// <summary>
        /// The lower-case property name stays as written, so any binding must use
        /// isBothButtonsDisplay exactly.
        /// </summary>
        public bool isBothButtonsDisplay {
            get { return _isBothButtonsDisplay; }
            set { SetProperty(ref _isBothButtonsDisplay, value); }
        }
    }
}
