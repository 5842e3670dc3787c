/*
 * Fills the static message fields from the StringTable resource set embedded in the running
 * assembly. LoadStringResource must run before the fields are read, or they keep their empty
 * defaults.
 */
using System;

namespace Sony.PELVOVAN.Utility.VCFS
{
    /// <summary>
    /// Strings resource
    /// </summary>
    internal class StringTable
    {
        /// <summary>
        /// Each field starts as an empty string, so code that reads it before loading gets a
        /// non-null value.
        /// </summary>
        public static string TIP_TITLE = string.Empty;
        public static string IS_EXIT = string.Empty;
        public static string SAVE_ERROR_HAPPEN = string.Empty;
        public static string OVER_RUN_MAX_COUNT = string.Empty;
        public static string SAVE_AFFIRM = string.Empty;
        public static string UPDATE_SETTING = string.Empty;
        public static string APP_DESCRIPTION1 = string.Empty;
        public static string APP_DESCRIPTION2 = string.Empty;
        public static string APP_DESCRIPTION3 = string.Empty;
        public static string REQUIRE_ADMIN = string.Empty;
        public static string TWICE_SETUP = string.Empty;
        public static string ADD_SONICSTAGE = string.Empty;

        /// <summary>
        /// Load the string from the string resource
        /// </summary>
        public static void LoadStringResource()
        {
            try
            {
                // The resource set is looked up lazily, so a missing set shows up as an exception
                // from the first GetString call, not from this constructor.
                System.Resources.ResourceManager rm = new System.Resources.ResourceManager("Sony.PELVOVAN.Utility.VCFS.StringTable",
                                            System.Reflection.Assembly.GetExecutingAssembly());
                // GetString returns null for a key that is absent from the set, so a missing key
                // replaces the empty default with null.
                TIP_TITLE = rm.GetString("TIP_TITLE");
                IS_EXIT = rm.GetString("IS_EXIT");
                SAVE_ERROR_HAPPEN = rm.GetString("SAVE_ERROR_HAPPEN");
                OVER_RUN_MAX_COUNT = rm.GetString("OVER_RUN_MAX_COUNT");
                SAVE_AFFIRM = rm.GetString("SAVE_AFFIRM");
                UPDATE_SETTING = rm.GetString("UPDATE_SETTING");
                APP_DESCRIPTION1 = rm.GetString("APP_DESCRIPTION1");
                APP_DESCRIPTION2 = rm.GetString("APP_DESCRIPTION2");
                APP_DESCRIPTION3 = rm.GetString("APP_DESCRIPTION3");
                REQUIRE_ADMIN = rm.GetString("REQUIRE_ADMIN");
                TWICE_SETUP = rm.GetString("TWICE_SETUP");
                ADD_SONICSTAGE = rm.GetString("ADD_SONICSTAGE");
            }
            catch (Exception e)
            {
                // Errors are only written to the console. Fields assigned before the failure keep
                // their loaded text, and the rest stay empty.
                Console.WriteLine("StringTable Error :" + e.Message);
            }
        }
    }
}
