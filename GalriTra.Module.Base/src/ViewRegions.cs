/*
 * Region names are kept as shared constants so that code registering views and code navigating to
 * a region use identical strings.
 */
namespace GalriTra.Module.Base
{
    public static class ViewRegions
    {
        public const string SHELL_MAIN_REGION = "shell_main_region";
        public const string MODULES_MAIN_REGION = " modules_main_region";
        public const string DEVICES_LIST_REGION = "devices_list_region";
        public const string WORKBENCH_REGION = "workbench_region";
        public const string WORKBENCH_FUNCTION_MODULE_REGION = "workbench_function_module_region";
        public const string HOME_PAGE_MAIN_REGION = "home_page_main_region";
        public const string SETTING_MAIN_REGION = "setting_main_region";
    }
}
