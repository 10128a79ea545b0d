/*
 * Gives the program one shared ProgrammSettings object, created on first read of Instance and
 * replaceable through its setter.
 */
namespace WizardUpdater.Args
{
    public class ParametrsProgrammSettings
    {
        private static ProgrammSettings _instance;

        public static ProgrammSettings Instance
        {
            get
            {
                if (_instance == null) _instance = new ProgrammSettings();

                return _instance;
            }
            set { _instance = value; }
        }
    }
}
