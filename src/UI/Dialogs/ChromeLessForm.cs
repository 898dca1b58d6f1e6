using System.Windows.Forms;
using SyteVia.Common.Client;

namespace SyteVia.Common.Windows.UI.Dialogs
{
    /// <summary>
    /// A form of the calling program, built with its fixed settings
    /// </summary>
    public class ChromeLessForm : Form
    {
        /// <summary>
        /// May be null, since the constructor stores whatever it is given.
        /// </summary>
        private readonly ClientStaticConfigBase _config;

        public ChromeLessForm(ClientStaticConfigBase config)
        {
            _config = config;
        }

        public ClientStaticConfigBase Config
        {
            get { return _config; }
        }

        /// <summary>
        /// False when the form was built with a null config.
        /// </summary>
        public bool HasConfig
        {
            get { return Config != null; }
        }
    }
}
