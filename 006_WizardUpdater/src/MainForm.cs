/*
 * Loads the main window from designer resources and gives the wizard base class its six pages in
 * display order, from the welcome page to the finish page.
 */
using WizardUpdater.Control;
using WizardUpdater.Page;
using System.Collections.Generic;


namespace WizardUpdater
{
    public partial class MainForm : WizardForm
    {
        public MainForm()
        {
            InitializeComponent();

            InitPages(new List<WizardPage>
            {
                new WelcomePage(),
                new SettingsPostgreSQLPage(),
                new AdminPanelPage(),
                new InfoPostgreSQLPage(),
                new InstallPostgreSQLPage(),
                new FinishPage()
            },true);    
            
        }
    }
}
