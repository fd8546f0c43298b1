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

        static void Main()
        {
            GlobalFunctions.SetResourceManager(new ResourceManager("BriroLix.Strings", typeof(MainClass).Assembly));
            GlobalFunctions.getAssemblyPath();
            StaticStuff.SetImagesArray();

            // A first start, with no trial recorded yet, starts the evaluation.
            if (GlobalFunctions.GetValFromRegistry("Count") == null)
            {
                SubscriptionManager.StartEvaluation();
            }
            mLastForm = GlobalFunctions.ShownNagAndStartLastUsedForm();
            StaticStuff.WriteExePathNameAndHWNDToRegsitry();

            frmServices services = new frmServices(null);
            services.Load += new System.EventHandler(services_Load);
            Application.Run(services);
        }

        // The welcome nag over the Services screen, then the last used service.
        private static void services_Load(object sender, System.EventArgs e)
        {
            Form services = (Form)sender;
            if (SubscriptionManager.ShowLandingPage())
            {
                new frmNag(services).ShowDialog();
            }
            if (mLastForm != (int)eBriroLixForms.Services)
            {
                frmSubscription.ShowService((eBriroLixForms)mLastForm, services);
            }
        }
    }
}
