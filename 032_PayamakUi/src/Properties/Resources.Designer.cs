namespace PayamakUi.Properties
{
	[global::System.CodeDom.Compiler.GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
	[global::System.Diagnostics.DebuggerNonUserCode]
	internal class Resources
	{
		private static global::System.Resources.ResourceManager resourceMan;

		private static global::System.Globalization.CultureInfo resourceCulture;

		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Advanced)]
		internal static global::System.Resources.ResourceManager ResourceManager
		{
			get
			{
				if (Resources.resourceMan == null)
				{
					Resources.resourceMan = new global::System.Resources.ResourceManager("PayamakUi.Properties.Resources", typeof(Resources).Assembly);
				}
				return Resources.resourceMan;
			}
		}

		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Advanced)]
		internal static global::System.Globalization.CultureInfo Culture
		{
			get
			{
				return Resources.resourceCulture;
			}
			set
			{
				Resources.resourceCulture = value;
			}
		}

		internal static global::System.Drawing.Bitmap _0 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("_0", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap _1 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("_1", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap _123 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("_123", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap _1231 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("_1231", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap _15 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("_15", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap _150 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("_150", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap _1501 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("_1501", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap _16 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("_16", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap _2 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("_2", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap _21 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("_21", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap _23 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("_23", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap _45 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("_45", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap _451 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("_451", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap _5 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("_5", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap _8 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("_8", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap _ref => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("_ref", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap accept => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("accept", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap accept_page => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("accept_page", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap accept_page1 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("accept_page1", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap accept_page11 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("accept_page11", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap accept_page2 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("accept_page2", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap accept1 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("accept1", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap accept11 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("accept11", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap accept111 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("accept111", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap accept12 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("accept12", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap accept2 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("accept2", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap add => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("add", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap add_business_user => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("add_business_user", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap add_business_user1 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("add_business_user1", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap add_business_user11 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("add_business_user11", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap add_business_user2 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("add_business_user2", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap add_page => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("add_page", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap add_page1 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("add_page1", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap add_page11 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("add_page11", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap add_page2 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("add_page2", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap add1 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("add1", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap add11 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("add11", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap add2 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("add2", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap agt_reload => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("agt_reload", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap agt_reload1 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("agt_reload1", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap agt_reload11 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("agt_reload11", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap agt_reload2 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("agt_reload2", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap Alpha_Dista => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("Alpha_Dista", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap Alpha_Dista1 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("Alpha_Dista1", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap application_vnd_sun_xml_calc_template => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("application_vnd_sun_xml_calc_template", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap application_vnd_sun_xml_calc_template1 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("application_vnd_sun_xml_calc_template1", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap Apps_preferences_system_time_icon_1_ => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("Apps_preferences_system_time_icon_1_", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap Apps_preferences_system_time_icon_1_1 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("Apps_preferences_system_time_icon_1_1", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap AverageSignal => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("AverageSignal", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap b => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("b", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap b1 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("b1", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap b11 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("b11", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap b2 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("b2", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap BadSignal => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("BadSignal", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap batch1 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("batch1", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap batch11 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("batch11", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap bu1 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("bu1", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap bu11 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("bu11", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap bulk_report => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("bulk_report", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap bulk_report1 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("bulk_report1", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap business_user => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("business_user", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap business_user_comment => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("business_user_comment", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap business_user_comment1 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("business_user_comment1", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap business_user_comment11 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("business_user_comment11", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap business_user_comment2 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("business_user_comment2", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap business_user_info => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("business_user_info", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap business_user_info1 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("business_user_info1", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap business_user_warning => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("business_user_warning", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap business_user_warning1 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("business_user_warning1", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap business_user_warning11 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("business_user_warning11", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap business_user_warning2 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("business_user_warning2", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap business_user1 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("business_user1", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap calendar1 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("calendar1", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap calendar11 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("calendar11", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap calender33 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("calender33", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap calender331 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("calender331", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap calender3311 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("calender3311", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap calender332 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("calender332", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap cancel => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("cancel", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap cancel1 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("cancel1", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap contact => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("contact", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap database_active => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("database_active", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap database_active1 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("database_active1", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap delete => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("delete", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap delete_page => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("delete_page", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap delete_page1 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("delete_page1", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap delete1 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("delete1", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap delete11 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("delete11", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap delete2 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("delete2", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap delete3 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("delete3", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap delete31 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("delete31", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap document_save_as => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("document_save_as", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap document_save_as1 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("document_save_as1", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap document_save_as11 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("document_save_as11", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap document_save_as111 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("document_save_as111", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap document_save_as1111 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("document_save_as1111", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap document_save_as112 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("document_save_as112", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap document_save_as12 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("document_save_as12", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap document_save_as2 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("document_save_as2", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap down => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("down", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap down1 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("down1", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap edit_business_user => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("edit_business_user", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap edit_business_user1 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("edit_business_user1", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap ex1 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("ex1", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap ex11 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("ex11", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap ex2 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("ex2", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap ex21 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("ex21", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap ex3l => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("ex3l", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap ex3l1 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("ex3l1", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap excel => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("excel", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap excel1 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("excel1", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap fax1 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("fax1", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap fax11 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("fax11", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap folder_accept => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("folder_accept", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap folder_accept1 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("folder_accept1", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap folder_full => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("folder_full", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap folder_full1 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("folder_full1", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap folder_full11 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("folder_full11", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap folder_full2 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("folder_full2", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap folder_full21 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("folder_full21", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap folder_full3 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("folder_full3", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap folder_full31 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("folder_full31", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap folder_full4 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("folder_full4", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap forv => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("forv", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap forv1 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("forv1", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap fulSignal => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("fulSignal", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap globe1 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("globe1", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap globe11 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("globe11", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap globe111 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("globe111", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap globe12 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("globe12", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap gnome_application_exit => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("gnome_application_exit", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap gnome_application_exit1 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("gnome_application_exit1", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap gnome_status => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("gnome_status", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap gnome_status1 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("gnome_status1", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap go_home => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("go_home", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap go_home1 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("go_home1", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap GoodSignal => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("GoodSignal", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap gor => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("gor", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap gor1 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("gor1", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap Image1 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("Image1", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap Image11 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("Image11", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap InBox => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("InBox", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap InBox1 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("InBox1", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap Industry => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("Industry", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap Industry1 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("Industry1", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap info => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("info", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap info1 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("info1", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap internet => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("internet", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap internet1 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("internet1", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap internet11 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("internet11", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap internet2 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("internet2", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap keys => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("keys", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap keys1 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("keys1", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap letter4 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("letter4", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap list_all_participants => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("list_all_participants", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap list_all_participants1 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("list_all_participants1", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap list_go => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("list_go", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap list_go1 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("list_go1", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap m_copy => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("m_copy", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap m_copy1 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("m_copy1", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap mail => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("mail", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap mail_add => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("mail_add", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap mail_add1 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("mail_add1", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap mail_add2 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("mail_add2", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap mail_add21 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("mail_add21", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap mail_forward => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("mail_forward", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap mail_forward1 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("mail_forward1", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap mail_forward11 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("mail_forward11", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap mail_forward2 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("mail_forward2", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap mail_forward3 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("mail_forward3", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap mail_new => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("mail_new", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap mail_new1 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("mail_new1", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap mail_new11 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("mail_new11", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap mail_receive => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("mail_receive", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap mail_receive1 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("mail_receive1", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap mail_receive11 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("mail_receive11", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap mail_receive2 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("mail_receive2", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap mail_search => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("mail_search", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap mail_search1 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("mail_search1", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap mail_send => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("mail_send", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap mail_send1 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("mail_send1", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap mail_send2 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("mail_send2", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap mail_send21 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("mail_send21", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap mail_send3 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("mail_send3", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap mail_send31 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("mail_send31", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap mail_send4 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("mail_send4", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap mail1 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("mail1", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap media_flash_smart_media => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("media_flash_smart_media", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap media_flash_smart_media1 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("media_flash_smart_media1", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap media_flash_smart_media11 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("media_flash_smart_media11", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap media_flash_smart_media2 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("media_flash_smart_media2", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap megaphone => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("megaphone", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap megaphone1 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("megaphone1", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap megaphone11 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("megaphone11", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap megaphone2 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("megaphone2", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap microsoft_excel => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("microsoft_excel", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap microsoft_excel1 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("microsoft_excel1", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap microsoft_excel5 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("microsoft_excel5", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap microsoft_excel51 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("microsoft_excel51", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap microsoft_excel6 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("microsoft_excel6", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap microsoft_excel61 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("microsoft_excel61", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap mobile => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("mobile", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap mobile1 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("mobile1", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap modem => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("modem", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap modem1 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("modem1", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap modem2 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("modem2", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap modem21 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("modem21", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap modem3 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("modem3", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap modem31 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("modem31", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap new_page => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("new_page", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap new_page1 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("new_page1", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap new_page11 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("new_page11", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap new_page2 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("new_page2", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap new_page21 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("new_page21", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap new_page3 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("new_page3", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap new_page31 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("new_page31", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap new_page4 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("new_page4", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap new_page41 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("new_page41", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap new_page5 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("new_page5", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap page_process => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("page_process", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap page_process1 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("page_process1", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap page_process11 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("page_process11", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap page_process2 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("page_process2", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap page_process21 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("page_process21", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap page_process3 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("page_process3", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap page_process31 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("page_process31", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap page_process4 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("page_process4", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap pencil => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("pencil", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap pencil1 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("pencil1", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap people => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("people", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap people_Add => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("people_Add", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap people_Add1 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("people_Add1", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap people_BlackList => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("people_BlackList", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap people_BlackList1 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("people_BlackList1", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap people1 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("people1", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap phone_add2 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("phone_add2", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap phone_add21 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("phone_add21", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap phone_add211 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("phone_add211", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap phone_add22 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("phone_add22", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap phone_delete2 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("phone_delete2", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap phone_delete21 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("phone_delete21", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap phone_number => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("phone_number", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap phone_number1 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("phone_number1", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap play => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("play", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap play1 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("play1", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap preferences_desktop_personal => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("preferences_desktop_personal", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap preferences_desktop_personal1 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("preferences_desktop_personal1", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap printer_green => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("printer_green", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap printer_green1 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("printer_green1", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap process => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("process", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap process1 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("process1", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap promotion => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("promotion", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap promotion1 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("promotion1", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap question => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("question", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap question1 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("question1", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap queue => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("queue", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap queue1 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("queue1", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap queue2 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("queue2", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap queue21 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("queue21", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap Read => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("Read", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap ref1 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("ref1", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap refresh => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("refresh", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap refresh1 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("refresh1", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap remove => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("remove", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap remove_business_user => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("remove_business_user", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap remove_business_user1 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("remove_business_user1", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap remove_business_user11 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("remove_business_user11", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap remove_business_user2 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("remove_business_user2", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap Replyed => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("Replyed", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap report_inbox => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("report_inbox", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap report_inbox1 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("report_inbox1", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap report_outbox => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("report_outbox", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap report_outbox1 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("report_outbox1", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap report_Sent => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("report_Sent", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap report_Sent1 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("report_Sent1", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap s => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("s", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap s1 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("s1", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap sa => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("sa", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap sa1 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("sa1", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap search_business_user => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("search_business_user", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap search_business_user1 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("search_business_user1", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap search2 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("search2", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap search21 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("search21", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap send5 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("send5", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap send51 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("send51", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap send6 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("send6", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap send61 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("send61", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap sendexcel => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("sendexcel", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap sendexcel1 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("sendexcel1", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap sendexcel11 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("sendexcel11", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap sendexcel2 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("sendexcel2", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap Sent => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("Sent", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap Sent1 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("Sent1", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap SentItems_fail => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("SentItems_fail", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap SentItems_Normal => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("SentItems_Normal", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap SentItems_Success => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("SentItems_Success", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap Signal__1 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("Signal__1", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap Signal_0 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("Signal_0", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap signal_1 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("signal_1", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap signal_2 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("signal_2", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap Signal_3 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("Signal_3", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap Signal_4 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("Signal_4", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap sms_ban => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("sms-ban", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap sms_ban1 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("sms-ban1", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap sms_ban11 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("sms-ban11", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap SMS_Replyed => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("SMS_Replyed", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap SMS_unRead => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("SMS_unRead", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap SMSD_BlackList => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("SMSD_BlackList", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap SMSD_Cancel => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("SMSD_Cancel", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap SMSD_Cancel1 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("SMSD_Cancel1", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap SMSD_Mokhaberat_Reside => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("SMSD_Mokhaberat_Reside", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap SMSD_Nareside => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("SMSD_Nareside", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap SMSD_Phone_Nareside => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("SMSD_Phone_Nareside", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap SMSD_Phone_Reside => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("SMSD_Phone_Reside", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap SMSD_Phone_Reside1 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("SMSD_Phone_Reside1", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap SMSD_Phone_Reside11 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("SMSD_Phone_Reside11", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap SMSD_Read => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("SMSD_Read", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap SMSD_Replied => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("SMSD_Replied", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap SMSD_SendingGSM => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("SMSD_SendingGSM", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap SMSD_SendingGSM1 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("SMSD_SendingGSM1", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap SMSD_SendingWeb => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("SMSD_SendingWeb", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap SMSD_UnKnow => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("SMSD_UnKnow", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap SMSD_UnRead => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("SMSD_UnRead", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap SMSD_Waiting => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("SMSD_Waiting", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap SMSD_Waiting1 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("SMSD_Waiting1", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap SMSRead => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("SMSRead", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap SMSReplyed => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("SMSReplyed", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap SMSUnRead => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("SMSUnRead", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap stock_mail_merge => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("stock_mail_merge", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap stock_mail_merge1 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("stock_mail_merge1", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap stock_mail_merge2 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("stock_mail_merge2", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap stock_mail_merge21 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("stock_mail_merge21", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap stock_mail_merge3 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("stock_mail_merge3", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap stock_mail_merge31 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("stock_mail_merge31", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap stock_mail_merge4 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("stock_mail_merge4", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap stock_mail_merge41 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("stock_mail_merge41", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap Stopsignal => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("Stopsignal", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap t1 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("t1", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap t11 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("t11", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap tel => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("tel", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap tel1 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("tel1", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap telephone => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("telephone", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap telephone1 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("telephone1", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap telephone11 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("telephone11", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap telephone2 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("telephone2", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap text => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("text", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap text1 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("text1", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap tp => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("tp", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap tp1 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("tp1", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap tp11 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("tp11", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap tp2 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("tp2", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap transphone => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("transphone", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap transphone1 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("transphone1", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap transphone11 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("transphone11", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap transphone2 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("transphone2", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap u2 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("u2", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap u21 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("u21", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap undo_016 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("undo_016", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap unRead => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("unRead", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap Untitled_1 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("Untitled_1", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap Untitled_11 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("Untitled_11", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap Untitled_2 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("Untitled_2", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap Untitled_21 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("Untitled_21", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap up => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("up", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap up1 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("up1", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap user_group => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("user_group", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap user_group1 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("user_group1", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap user_male_16 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("user_male_16", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap user_male_161 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("user_male_161", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap userrep => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("userrep", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap userrep1 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("userrep1", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap utaradod => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("utaradod", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap utaradod1 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("utaradod1", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap VeryBadSignal => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("VeryBadSignal", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap vo => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("vo", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap vo1 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("vo1", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap WinService_install => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("WinService_install", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap WinService_install_disable => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("WinService_install_disable", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap WinService_restart => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("WinService_restart", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap WinService_restart_disable => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("WinService_restart_disable", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap WinService_start => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("WinService_start", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap WinService_start_disable => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("WinService_start_disable", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap WinService_stop => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("WinService_stop", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap WinService_stop_disable => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("WinService_stop_disable", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap WinService_Uninstall => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("WinService_Uninstall", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap WinService_Uninstall_disable => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("WinService_Uninstall_disable", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap x => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("x", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap x1 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("x1", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap XP2_12 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("XP2_12", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap XP2_121 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("XP2_121", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap XP2_2 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("XP2_2", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap XP2_21 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("XP2_21", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap XP2_211 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("XP2_211", Resources.resourceCulture);

		internal static global::System.Drawing.Bitmap XP2_22 => (global::System.Drawing.Bitmap)Resources.ResourceManager.GetObject("XP2_22", Resources.resourceCulture);

		internal static global::System.Drawing.Icon Open_Error
		{
			get
			{
				object @object = Resources.ResourceManager.GetObject("Open_Error", Resources.resourceCulture);
				return (global::System.Drawing.Icon)@object;
			}
		}

		internal static global::System.Drawing.Icon Close_Error
		{
			get
			{
				object @object = Resources.ResourceManager.GetObject("Close_Error", Resources.resourceCulture);
				return (global::System.Drawing.Icon)@object;
			}
		}

		internal static global::System.Drawing.Icon mobile_phone2_green
		{
			get
			{
				object @object = Resources.ResourceManager.GetObject("mobile_phone2_green", Resources.resourceCulture);
				return (global::System.Drawing.Icon)@object;
			}
		}

		internal static global::System.Drawing.Icon voip
		{
			get
			{
				object @object = Resources.ResourceManager.GetObject("voip", Resources.resourceCulture);
				return (global::System.Drawing.Icon)@object;
			}
		}

		internal static global::System.Drawing.Icon red
		{
			get
			{
				object @object = Resources.ResourceManager.GetObject("red", Resources.resourceCulture);
				return (global::System.Drawing.Icon)@object;
			}
		}

		internal static global::System.Drawing.Icon yellow
		{
			get
			{
				object @object = Resources.ResourceManager.GetObject("yellow", Resources.resourceCulture);
				return (global::System.Drawing.Icon)@object;
			}
		}

		internal static global::System.Drawing.Icon green
		{
			get
			{
				object @object = Resources.ResourceManager.GetObject("green", Resources.resourceCulture);
				return (global::System.Drawing.Icon)@object;
			}
		}

		internal static global::System.Drawing.Icon Purple
		{
			get
			{
				object @object = Resources.ResourceManager.GetObject("Purple", Resources.resourceCulture);
				return (global::System.Drawing.Icon)@object;
			}
		}

		internal Resources()
		{
		}
	}
}
