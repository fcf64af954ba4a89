namespace AssemblyDefinition
{
    class GlobalDefinition
    {
        const string _this_year = "2015";

        const string _filever_major = "8";
        const string _filever_minor = "1";
        const string _filever_revision = "0";
        const string _filever_build_number = "0188";
        const string _prodver_major = "8";
        const string _prodver_minor = "1";
        const string _prodver_revision = "0";
        const string _prodver_build_number = "0188";

        const string _product_name = @"EDIUS";
        const string str_copyright_year = @"2013-2015";

        public const string company_name = @"Example Media Co.";
        public const string file_version = _prodver_major + "." + _prodver_minor + "." + _prodver_revision + "." + _prodver_build_number;
        public const string product_name = _product_name;
#if DEBUG
        // is Debug
        public const string product_version = _prodver_major + "." + _prodver_minor + "." + _prodver_revision + "." + _prodver_build_number + "_Debug";
#else
        // is release
        public const string product_version = _prodver_major + "." + _prodver_minor + "." + _prodver_revision + "." + _prodver_build_number;
#endif
        public const string legal_trademarks = _product_name + " is a registered trademark of " + company_name;
        public const string legal_copyright = "Copyright (C) " + str_copyright_year + " " + company_name + " All rights reserved.";
        public const string file_description = "Plug-in for Vimeo";

    }
}
