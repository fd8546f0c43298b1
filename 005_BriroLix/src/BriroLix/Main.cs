using System.Resources;
using System.Windows.Forms;
using Microsoft.WindowsCE.Forms;

using BriroLixLogic.General;
using BriroLixLogic.Subscription;

namespace BriroLix
{
    public enum FST_FORM_FACTORY_DEFAULTS
    {
        TEXT_RECT_WIDTH = 58,
        TEXT_RECT_HIGHT = 16,
        TEXT_X_LOCATION = 2,
        AIRLINE_TEXT_Y_LOCATION = 48,
        FLIGHT_TEXT_Y_LOCATION  = 70,
        DATE_TEXT_Y_LOCATION    = 92
    }

    public class MainClass
    {
        private static int mLastForm;
        private static bool mExiting;
        private static bool mLoaded;

        static void Main()
        {
            // The resources, assembly path and image cache must be set up before any form loads
            // strings or images. getImage indexes the cache array made by SetImagesArray.
            GlobalFunctions.SetResourceManager(new ResourceManager("BriroLix.Strings", typeof(MainClass).Assembly));
            GlobalFunctions.getAssemblyPath();
            StaticStuff.SetImagesArray();

            // A first start, with no trial recorded yet, starts the evaluation.
            if (GlobalFunctions.GetValFromRegistry("Count") == null)
            {
                SubscriptionManager.StartEvaluation();
            }
            // Read before the Services screen runs, because services_Load uses it to open the last
            // used service.
            mLastForm = GlobalFunctions.ShownNagAndStartLastUsedForm();
            StaticStuff.WriteExePathNameAndHWNDToRegsitry();

            frmServices services = new frmServices(null);
            services.Load += new System.EventHandler(services_Load);
            services.FormClosing += new FormClosingEventHandler(services_FormClosing);
            Application.Run(services);
        }

        // Application.Exit on this host raises every open screen's Closing at once, and the nag's calls it again without end.
        // Here, as on the phone, it closes the screens above the Services from the top, then the Services (once loaded), which ends the program.
        private static void services_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (e.CloseReason == CloseReason.ApplicationExitCall)
            {
                // Always cancelled here. The Services form closes later through BeginInvoke with a
                // different reason, which is not cancelled.
                e.Cancel = true;
                if (!mExiting)
                {
                    mExiting = true;
                    // Counts down and stops above 0, so the Services form at index 0 stays open.
                    // Closing from the top keeps the indices of the remaining forms valid.
                    for (int i = Application.OpenForms.Count - 1; i > 0; i--)
                    {
                        Application.OpenForms[i].Close();
                    }
                    // Before Load has finished, services_Load closes the Services form itself once
                    // its modal screens return.
                    if (mLoaded)
                    {
                        ((Form)sender).BeginInvoke(new MethodInvoker(((Form)sender).Close));
                    }
                }
            }
        }

        // The welcome nag over the Services screen, then the last used service.
        private static void services_Load(object sender, System.EventArgs e)
        {
            Form services = (Form)sender;
            if (SubscriptionManager.ShowLandingPage())
            {
                frmNag nag = new frmNag(services);
                nag.ShowDialog();
                nag.Dispose();
            }
            if (mLastForm != (int)eBriroLixForms.Services && !mExiting)
            {
                frmSubscription.ShowService((eBriroLixForms)mLastForm, services);
            }
            mLoaded = true;
            // An exit requested while the nag or last service was open is finished here.
            if (mExiting)
            {
                services.BeginInvoke(new MethodInvoker(services.Close));
            }
        }
    }
}
