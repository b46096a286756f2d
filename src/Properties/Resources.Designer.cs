namespace evrario.Properties
{
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal Resources()
        {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("evrario.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }

        public static string apfd
        {
            get { return ResourceManager.GetString("apfd", resourceCulture); }
        }

        public static string enzyme
        {
            get { return ResourceManager.GetString("enzyme", resourceCulture); }
        }

        public static string him
        {
            get { return ResourceManager.GetString("him", resourceCulture); }
        }

        public static global::System.Drawing.Bitmap load
        {
            get
            {
                object obj = ResourceManager.GetObject("load", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        public static string options_l
        {
            get { return ResourceManager.GetString("options_l", resourceCulture); }
        }

        public static string options_l_test
        {
            get { return ResourceManager.GetString("options_l_test", resourceCulture); }
        }

        public static string rn
        {
            get { return ResourceManager.GetString("rn", resourceCulture); }
        }

        public static string tabl_apfd
        {
            get { return ResourceManager.GetString("tabl_apfd", resourceCulture); }
        }

        public static string tabl_emp_gen
        {
            get { return ResourceManager.GetString("tabl_emp_gen", resourceCulture); }
        }

        public static string tabl_emp_itog
        {
            get { return ResourceManager.GetString("tabl_emp_itog", resourceCulture); }
        }

        public static string tabl_him
        {
            get { return ResourceManager.GetString("tabl_him", resourceCulture); }
        }

        public static string tabl_infra_itog
        {
            get { return ResourceManager.GetString("tabl_infra_itog", resourceCulture); }
        }

        public static string tabl_kut
        {
            get { return ResourceManager.GetString("tabl_kut", resourceCulture); }
        }

        public static string tabl_kut_date
        {
            get { return ResourceManager.GetString("tabl_kut_date", resourceCulture); }
        }

        public static string tabl_micro_gen
        {
            get { return ResourceManager.GetString("tabl_micro_gen", resourceCulture); }
        }

        public static string tabl_micro_gen2
        {
            get { return ResourceManager.GetString("tabl_micro_gen2", resourceCulture); }
        }

        public static string tabl_p1102
        {
            get { return ResourceManager.GetString("tabl_p1102", resourceCulture); }
        }

        public static string tabl_rad_gen
        {
            get { return ResourceManager.GetString("tabl_rad_gen", resourceCulture); }
        }

        public static string tabl_shum
        {
            get { return ResourceManager.GetString("tabl_shum", resourceCulture); }
        }

        public static string tabl_shum_itog
        {
            get { return ResourceManager.GetString("tabl_shum_itog", resourceCulture); }
        }

        public static string tabl_shum2
        {
            get { return ResourceManager.GetString("tabl_shum2", resourceCulture); }
        }

        public static string tabl_shum3
        {
            get { return ResourceManager.GetString("tabl_shum3", resourceCulture); }
        }

        public static string tabl_shum4
        {
            get { return ResourceManager.GetString("tabl_shum4", resourceCulture); }
        }

        public static string tabl_tyag
        {
            get { return ResourceManager.GetString("tabl_tyag", resourceCulture); }
        }

        public static string tabl_ultra
        {
            get { return ResourceManager.GetString("tabl_ultra", resourceCulture); }
        }

        public static string tabl_vibr_itog7
        {
            get { return ResourceManager.GetString("tabl_vibr_itog7", resourceCulture); }
        }

        public static string tabl_vibr_itog8
        {
            get { return ResourceManager.GetString("tabl_vibr_itog8", resourceCulture); }
        }

        public static string tabl_vibr7
        {
            get { return ResourceManager.GetString("tabl_vibr7", resourceCulture); }
        }
    }
}
