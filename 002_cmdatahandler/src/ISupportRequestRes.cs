/*
 * Modal dialog with four buttons. Open and cancel close it through the OK and Cancel results set
 * on them in the designer. The registration button runs ExecuteParametriIscritturaNuovoCliente,
 * and the options button launches BrHost from the install bin folder. Both of these log the step,
 * show a warning box if it throws, and always end with DialogResult OK, so callers see OK even
 * after a failure. The FormClosed handler turns any other non-OK close into Cancel unless
 * forceClose is set.
 */
using System;
using System.IO;
using System.Windows.Forms;
using pelvozo;

namespace cmdatahandler
{
    public partial class ISupportRequestRes : Form
    {
        /// <summary>
        /// Set only by the registration button; while it is true, FormClosed leaves the result
        /// untouched.
        /// </summary>
        private bool forceClose = false;

        public ISupportRequestRes()
        {
            InitializeComponent();
        }

        #region Events handler
        /// <summary>
        /// Every close without forceClose or an OK result is reported as Cancel.
        /// </summary>
        private void ISupportRequest_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (!forceClose && DialogResult != DialogResult.OK)
                DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Empty: the button's designer-set DialogResult OK is what closes the form.
        /// </summary>
        private void openBtn_Click(object sender, EventArgs e)
        {
            // ok
        }
        private void cancelBtn_Click(object sender, EventArgs e)
        {
            // close
        }

        private void registrationBtn_Click(object sender, EventArgs e)
        {
            try
            {
                forceClose = true;

                TraceLogger.Instance.Info("Starting IdRegistration...");

                GlobalBrandyLiteManager.Instance.Variable.
                    ExecuteParametriIscritturaNuovoCliente();
            }
            catch (Exception exc)
            {
                ExceptionBox.Warning(
                    TextTable.getString("TOOLS/ID_REGISTRATION"),
                    TextTable.getString("idRegistrationExecution"),
                    exc.Message);
            }
            finally
            {
                // Set in finally so the dialog closes with OK whether or not the registration call
                // threw.
                DialogResult = DialogResult.OK;
            }
        }

        private void optionsBtn_Click(object sender, EventArgs e)
        {
            // The path is built before the try, so an exception here is not caught and no warning
            // box is shown for it.
            var filePath = Path.Combine(
                GlobalBrandyLiteManager.Instance.Variable.BRAND_Current_InstallDir_Paths.Bin,
                FileResolver.BrHostName);

            try
            { 
                TraceLogger.Instance.Info("Initializing BrHost...");

                BrHost.CheckLaunch(filePath);
            }
            catch (Exception exc)
            {
                ExceptionBox.Warning(
                    TextTable.getString("TOOLS/ISUPPORT_REQUEST"),
                    TextTable.getString("iSupportRequestExecution"),
                    exc.Message);
            }
            finally
            {
                DialogResult = DialogResult.OK;
            }
        }
        #endregion
    }
}
