using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
namespace AccountingUi.Tolid
{
    public partial class FRMTolid
    {
        private void InitializeComponentPart8()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FRMTolid));
            DataGridViewTextBoxColumn587.Name = "DataGridViewTextBoxColumn587";
            DataGridViewTextBoxColumn587.Visible = false;

            DataGridViewTextBoxColumn588.HeaderText = "تخفیف";
            DataGridViewTextBoxColumn588.Name = "DataGridViewTextBoxColumn588";
            DataGridViewTextBoxColumn588.Visible = false;
            DataGridViewTextBoxColumn589.HeaderText = "سریال کالا";
            DataGridViewTextBoxColumn589.Name = "DataGridViewTextBoxColumn589";
            DataGridViewTextBoxColumn589.Visible = false;

            DataGridViewTextBoxColumn590.HeaderText = "ردیف واحد";
            DataGridViewTextBoxColumn590.Name = "DataGridViewTextBoxColumn590";
            DataGridViewTextBoxColumn590.Visible = false;
            DataGridViewTextBoxColumn591.HeaderText = "واحد کل";
            DataGridViewTextBoxColumn591.Name = "DataGridViewTextBoxColumn591";
            DataGridViewTextBoxColumn591.Visible = false;

            DataGridViewTextBoxColumn592.HeaderText = "ردیف کالا";
            DataGridViewTextBoxColumn592.Name = "DataGridViewTextBoxColumn592";
            DataGridViewTextBoxColumn592.Visible = false;
            DataGridViewTextBoxColumn593.HeaderText = "کد";
            DataGridViewTextBoxColumn593.Name = "DataGridViewTextBoxColumn593";

            DataGridViewTextBoxColumn594.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            DataGridViewTextBoxColumn594.HeaderText = "نام";
            DataGridViewTextBoxColumn594.MinimumWidth = 120;
            DataGridViewTextBoxColumn594.Name = "DataGridViewTextBoxColumn594";

            DataGridViewTextBoxColumn595.HeaderText = "ردیف انبار";
            DataGridViewTextBoxColumn595.Name = "DataGridViewTextBoxColumn595";
            DataGridViewTextBoxColumn595.Visible = false;
            DataGridViewTextBoxColumn596.HeaderText = "انبار";
            DataGridViewTextBoxColumn596.Name = "DataGridViewTextBoxColumn596";
            DataGridViewTextBoxColumn597.HeaderText = "مقدار";
            DataGridViewTextBoxColumn597.Name = "DataGridViewTextBoxColumn597";
            DataGridViewTextBoxColumn598.HeaderText = "واحد";
            DataGridViewTextBoxColumn598.Name = "DataGridViewTextBoxColumn598";

            System.Windows.Forms.DataGridViewCellStyle DataGridViewCellStyle110 = new System.Windows.Forms.DataGridViewCellStyle();
            DataGridViewCellStyle110.Format = "N0";

            DataGridViewTextBoxColumn599.DefaultCellStyle = DataGridViewCellStyle110;
            DataGridViewTextBoxColumn599.HeaderText = "مبلغ";
            DataGridViewTextBoxColumn599.Name = "DataGridViewTextBoxColumn599";

            System.Windows.Forms.DataGridViewCellStyle DataGridViewCellStyle111 = new System.Windows.Forms.DataGridViewCellStyle();
            DataGridViewCellStyle111.Format = "N0";

            DataGridViewTextBoxColumn600.DefaultCellStyle = DataGridViewCellStyle111;
            DataGridViewTextBoxColumn600.HeaderText = "جمع";
            DataGridViewTextBoxColumn600.Name = "DataGridViewTextBoxColumn600";

            DataGridViewTextBoxColumn601.HeaderText = "کد";
            DataGridViewTextBoxColumn601.Name = "DataGridViewTextBoxColumn601";
            DataGridViewTextBoxColumn601.Visible = false;
            DataGridViewTextBoxColumn602.HeaderText = "شرح اقلام";
            DataGridViewTextBoxColumn602.Name = "DataGridViewTextBoxColumn602";
            DataGridViewTextBoxColumn602.Visible = false;
            DataGridViewTextBoxColumn603.HeaderText = "تخفیف";
            DataGridViewTextBoxColumn603.Name = "DataGridViewTextBoxColumn603";
            DataGridViewTextBoxColumn603.Visible = false;
            DataGridViewTextBoxColumn604.HeaderText = "سریال کالا";
            DataGridViewTextBoxColumn604.Name = "DataGridViewTextBoxColumn604";
            DataGridViewTextBoxColumn604.Visible = false;
            DataGridViewTextBoxColumn605.HeaderText = "ردیف واحد";
            DataGridViewTextBoxColumn605.Name = "DataGridViewTextBoxColumn605";
            DataGridViewTextBoxColumn605.Visible = false;
            DataGridViewTextBoxColumn606.HeaderText = "واحد کل";
            DataGridViewTextBoxColumn606.Name = "DataGridViewTextBoxColumn606";
            DataGridViewTextBoxColumn606.Visible = false;
            DataGridViewTextBoxColumn607.HeaderText = "ردیف کالا";
            DataGridViewTextBoxColumn607.Name = "DataGridViewTextBoxColumn607";
            DataGridViewTextBoxColumn607.Visible = false;
            DataGridViewTextBoxColumn608.HeaderText = "کد";
            DataGridViewTextBoxColumn608.Name = "DataGridViewTextBoxColumn608";

            DataGridViewTextBoxColumn609.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            DataGridViewTextBoxColumn609.HeaderText = "نام کالا";
            DataGridViewTextBoxColumn609.MinimumWidth = 120;
            DataGridViewTextBoxColumn609.Name = "DataGridViewTextBoxColumn609";

            DataGridViewTextBoxColumn610.HeaderText = "ردیف انبار";
            DataGridViewTextBoxColumn610.Name = "DataGridViewTextBoxColumn610";
            DataGridViewTextBoxColumn610.Visible = false;
            DataGridViewTextBoxColumn611.HeaderText = "انبار";
            DataGridViewTextBoxColumn611.Name = "DataGridViewTextBoxColumn611";
            DataGridViewTextBoxColumn612.HeaderText = "مقدار";
            DataGridViewTextBoxColumn612.Name = "DataGridViewTextBoxColumn612";
            DataGridViewTextBoxColumn613.HeaderText = "واحد";
            DataGridViewTextBoxColumn613.Name = "DataGridViewTextBoxColumn613";

            System.Windows.Forms.DataGridViewCellStyle DataGridViewCellStyle112 = new System.Windows.Forms.DataGridViewCellStyle();
            DataGridViewCellStyle112.Format = "N0";

            DataGridViewTextBoxColumn614.DefaultCellStyle = DataGridViewCellStyle112;
            DataGridViewTextBoxColumn614.HeaderText = "مبلغ";
            DataGridViewTextBoxColumn614.Name = "DataGridViewTextBoxColumn614";

            System.Windows.Forms.DataGridViewCellStyle DataGridViewCellStyle113 = new System.Windows.Forms.DataGridViewCellStyle();
            DataGridViewCellStyle113.Format = "N0";

            DataGridViewTextBoxColumn615.DefaultCellStyle = DataGridViewCellStyle113;
            DataGridViewTextBoxColumn615.HeaderText = "جمع";
            DataGridViewTextBoxColumn615.Name = "DataGridViewTextBoxColumn615";

            DataGridViewTextBoxColumn646.HeaderText = "کد";
            DataGridViewTextBoxColumn646.Name = "DataGridViewTextBoxColumn646";
            DataGridViewTextBoxColumn646.Visible = false;
            DataGridViewTextBoxColumn647.HeaderText = "شرح اقلام";
            DataGridViewTextBoxColumn647.Name = "DataGridViewTextBoxColumn647";
            DataGridViewTextBoxColumn647.Visible = false;
            DataGridViewTextBoxColumn648.HeaderText = "تخفیف";
            DataGridViewTextBoxColumn648.Name = "DataGridViewTextBoxColumn648";
            DataGridViewTextBoxColumn648.Visible = false;
            DataGridViewTextBoxColumn649.HeaderText = "سریال کالا";
            DataGridViewTextBoxColumn649.Name = "DataGridViewTextBoxColumn649";
            DataGridViewTextBoxColumn649.Visible = false;
            DataGridViewTextBoxColumn650.HeaderText = "ردیف واحد";
            DataGridViewTextBoxColumn650.Name = "DataGridViewTextBoxColumn650";
            DataGridViewTextBoxColumn650.Visible = false;
            DataGridViewTextBoxColumn651.HeaderText = "واحد کل";
            DataGridViewTextBoxColumn651.Name = "DataGridViewTextBoxColumn651";
            DataGridViewTextBoxColumn651.Visible = false;
            DataGridViewTextBoxColumn652.HeaderText = "ردیف کالا";
            DataGridViewTextBoxColumn652.Name = "DataGridViewTextBoxColumn652";
            DataGridViewTextBoxColumn652.Visible = false;
            DataGridViewTextBoxColumn653.HeaderText = "کد";
            DataGridViewTextBoxColumn653.Name = "DataGridViewTextBoxColumn653";

            DataGridViewTextBoxColumn654.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            DataGridViewTextBoxColumn654.HeaderText = "نام";
            DataGridViewTextBoxColumn654.Name = "DataGridViewTextBoxColumn654";

            DataGridViewTextBoxColumn655.HeaderText = "ردیف انبار";
            DataGridViewTextBoxColumn655.Name = "DataGridViewTextBoxColumn655";
            DataGridViewTextBoxColumn655.Visible = false;
            DataGridViewTextBoxColumn656.HeaderText = "انبار";
            DataGridViewTextBoxColumn656.Name = "DataGridViewTextBoxColumn656";
            DataGridViewTextBoxColumn657.HeaderText = "مقدار";
            DataGridViewTextBoxColumn657.Name = "DataGridViewTextBoxColumn657";
            DataGridViewTextBoxColumn658.HeaderText = "واحد";
            DataGridViewTextBoxColumn658.Name = "DataGridViewTextBoxColumn658";

            System.Windows.Forms.DataGridViewCellStyle DataGridViewCellStyle114 = new System.Windows.Forms.DataGridViewCellStyle();
            DataGridViewCellStyle114.Format = "N0";

            DataGridViewTextBoxColumn659.DefaultCellStyle = DataGridViewCellStyle114;
            DataGridViewTextBoxColumn659.HeaderText = "مبلغ";
            DataGridViewTextBoxColumn659.Name = "DataGridViewTextBoxColumn659";

            System.Windows.Forms.DataGridViewCellStyle DataGridViewCellStyle115 = new System.Windows.Forms.DataGridViewCellStyle();
            DataGridViewCellStyle115.Format = "N0";

            DataGridViewTextBoxColumn660.DefaultCellStyle = DataGridViewCellStyle115;
            DataGridViewTextBoxColumn660.HeaderText = "جمع";
            DataGridViewTextBoxColumn660.Name = "DataGridViewTextBoxColumn660";

            DataGridViewTextBoxColumn721.HeaderText = "کد";
            DataGridViewTextBoxColumn721.Name = "DataGridViewTextBoxColumn721";
            DataGridViewTextBoxColumn721.Visible = false;
            DataGridViewTextBoxColumn722.HeaderText = "شرح اقلام";
            DataGridViewTextBoxColumn722.Name = "DataGridViewTextBoxColumn722";
            DataGridViewTextBoxColumn722.Visible = false;
            DataGridViewTextBoxColumn723.HeaderText = "تخفیف";
            DataGridViewTextBoxColumn723.Name = "DataGridViewTextBoxColumn723";
            DataGridViewTextBoxColumn723.Visible = false;
            DataGridViewTextBoxColumn724.HeaderText = "سریال کالا";
            DataGridViewTextBoxColumn724.Name = "DataGridViewTextBoxColumn724";
            DataGridViewTextBoxColumn724.Visible = false;
            DataGridViewTextBoxColumn725.HeaderText = "ردیف واحد";
            DataGridViewTextBoxColumn725.Name = "DataGridViewTextBoxColumn725";
            DataGridViewTextBoxColumn725.Visible = false;
            DataGridViewTextBoxColumn726.HeaderText = "واحد کل";
            DataGridViewTextBoxColumn726.Name = "DataGridViewTextBoxColumn726";
            DataGridViewTextBoxColumn726.Visible = false;
            DataGridViewTextBoxColumn727.HeaderText = "ردیف کالا";
            DataGridViewTextBoxColumn727.Name = "DataGridViewTextBoxColumn727";
            DataGridViewTextBoxColumn727.Visible = false;
            DataGridViewTextBoxColumn728.HeaderText = "کد";
            DataGridViewTextBoxColumn728.Name = "DataGridViewTextBoxColumn728";

            DataGridViewTextBoxColumn729.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            DataGridViewTextBoxColumn729.HeaderText = "نام";
            DataGridViewTextBoxColumn729.Name = "DataGridViewTextBoxColumn729";

            DataGridViewTextBoxColumn730.HeaderText = "ردیف انبار";
            DataGridViewTextBoxColumn730.Name = "DataGridViewTextBoxColumn730";
            DataGridViewTextBoxColumn730.Visible = false;
            DataGridViewTextBoxColumn731.HeaderText = "انبار";
            DataGridViewTextBoxColumn731.Name = "DataGridViewTextBoxColumn731";
            DataGridViewTextBoxColumn732.HeaderText = "مقدار";
            DataGridViewTextBoxColumn732.Name = "DataGridViewTextBoxColumn732";
            DataGridViewTextBoxColumn733.HeaderText = "واحد";
            DataGridViewTextBoxColumn733.Name = "DataGridViewTextBoxColumn733";

            System.Windows.Forms.DataGridViewCellStyle DataGridViewCellStyle116 = new System.Windows.Forms.DataGridViewCellStyle();
            DataGridViewCellStyle116.Format = "N0";

            DataGridViewTextBoxColumn734.DefaultCellStyle = DataGridViewCellStyle116;
            DataGridViewTextBoxColumn734.HeaderText = "مبلغ";
            DataGridViewTextBoxColumn734.Name = "DataGridViewTextBoxColumn734";

            System.Windows.Forms.DataGridViewCellStyle DataGridViewCellStyle117 = new System.Windows.Forms.DataGridViewCellStyle();
            DataGridViewCellStyle117.Format = "N0";

            DataGridViewTextBoxColumn735.DefaultCellStyle = DataGridViewCellStyle117;
            DataGridViewTextBoxColumn735.HeaderText = "جمع";
            DataGridViewTextBoxColumn735.Name = "DataGridViewTextBoxColumn735";

            DataGridViewTextBoxColumn1036.HeaderText = "کد";
            DataGridViewTextBoxColumn1036.Name = "DataGridViewTextBoxColumn1036";
            DataGridViewTextBoxColumn1036.Visible = false;
            DataGridViewTextBoxColumn1037.HeaderText = "شرح اقلام";
            DataGridViewTextBoxColumn1037.Name = "DataGridViewTextBoxColumn1037";
            DataGridViewTextBoxColumn1037.Visible = false;
            DataGridViewTextBoxColumn1038.HeaderText = "تخفیف";
            DataGridViewTextBoxColumn1038.Name = "DataGridViewTextBoxColumn1038";
            DataGridViewTextBoxColumn1038.Visible = false;
            DataGridViewTextBoxColumn1039.HeaderText = "سریال کالا";
            DataGridViewTextBoxColumn1039.Name = "DataGridViewTextBoxColumn1039";
            DataGridViewTextBoxColumn1039.Visible = false;
            DataGridViewTextBoxColumn1040.HeaderText = "ردیف واحد";
            DataGridViewTextBoxColumn1040.Name = "DataGridViewTextBoxColumn1040";
            DataGridViewTextBoxColumn1040.Visible = false;
            DataGridViewTextBoxColumn1041.HeaderText = "واحد کل";
            DataGridViewTextBoxColumn1041.Name = "DataGridViewTextBoxColumn1041";
            DataGridViewTextBoxColumn1041.Visible = false;
            DataGridViewTextBoxColumn1042.HeaderText = "ردیف کالا";
            DataGridViewTextBoxColumn1042.Name = "DataGridViewTextBoxColumn1042";
            DataGridViewTextBoxColumn1042.Visible = false;
            DataGridViewTextBoxColumn1043.HeaderText = "کد";
            DataGridViewTextBoxColumn1043.Name = "DataGridViewTextBoxColumn1043";

            DataGridViewTextBoxColumn1044.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            DataGridViewTextBoxColumn1044.HeaderText = "نام";
            DataGridViewTextBoxColumn1044.Name = "DataGridViewTextBoxColumn1044";

            DataGridViewTextBoxColumn1045.HeaderText = "ردیف انبار";
            DataGridViewTextBoxColumn1045.Name = "DataGridViewTextBoxColumn1045";
            DataGridViewTextBoxColumn1045.Visible = false;
            DataGridViewTextBoxColumn1046.HeaderText = "انبار";
            DataGridViewTextBoxColumn1046.Name = "DataGridViewTextBoxColumn1046";
            DataGridViewTextBoxColumn1047.HeaderText = "مقدار";
            DataGridViewTextBoxColumn1047.Name = "DataGridViewTextBoxColumn1047";
            DataGridViewTextBoxColumn1048.HeaderText = "واحد";
            DataGridViewTextBoxColumn1048.Name = "DataGridViewTextBoxColumn1048";

            System.Windows.Forms.DataGridViewCellStyle DataGridViewCellStyle118 = new System.Windows.Forms.DataGridViewCellStyle();
            DataGridViewCellStyle118.Format = "N0";

            DataGridViewTextBoxColumn1049.DefaultCellStyle = DataGridViewCellStyle118;
            DataGridViewTextBoxColumn1049.HeaderText = "مبلغ";
            DataGridViewTextBoxColumn1049.Name = "DataGridViewTextBoxColumn1049";

            System.Windows.Forms.DataGridViewCellStyle DataGridViewCellStyle119 = new System.Windows.Forms.DataGridViewCellStyle();
            DataGridViewCellStyle119.Format = "N0";

            DataGridViewTextBoxColumn1050.DefaultCellStyle = DataGridViewCellStyle119;
            DataGridViewTextBoxColumn1050.HeaderText = "جمع";
            DataGridViewTextBoxColumn1050.Name = "DataGridViewTextBoxColumn1050";

            DataGridViewTextBoxColumn1081.HeaderText = "کد";
            DataGridViewTextBoxColumn1081.Name = "DataGridViewTextBoxColumn1081";
            DataGridViewTextBoxColumn1081.Visible = false;
            DataGridViewTextBoxColumn1082.HeaderText = "شرح اقلام";
            DataGridViewTextBoxColumn1082.Name = "DataGridViewTextBoxColumn1082";
            DataGridViewTextBoxColumn1082.Visible = false;
            DataGridViewTextBoxColumn1083.HeaderText = "تخفیف";
            DataGridViewTextBoxColumn1083.Name = "DataGridViewTextBoxColumn1083";
            DataGridViewTextBoxColumn1083.Visible = false;
            DataGridViewTextBoxColumn1084.HeaderText = "سریال کالا";
            DataGridViewTextBoxColumn1084.Name = "DataGridViewTextBoxColumn1084";
            DataGridViewTextBoxColumn1084.Visible = false;
            DataGridViewTextBoxColumn1085.HeaderText = "ردیف واحد";
            DataGridViewTextBoxColumn1085.Name = "DataGridViewTextBoxColumn1085";
            DataGridViewTextBoxColumn1085.Visible = false;
            DataGridViewTextBoxColumn1086.HeaderText = "واحد کل";
            DataGridViewTextBoxColumn1086.Name = "DataGridViewTextBoxColumn1086";
            DataGridViewTextBoxColumn1086.Visible = false;
            DataGridViewTextBoxColumn1087.HeaderText = "ردیف کالا";
            DataGridViewTextBoxColumn1087.Name = "DataGridViewTextBoxColumn1087";
            DataGridViewTextBoxColumn1087.Visible = false;
            DataGridViewTextBoxColumn1088.HeaderText = "کد";
            DataGridViewTextBoxColumn1088.Name = "DataGridViewTextBoxColumn1088";

            DataGridViewTextBoxColumn1089.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            DataGridViewTextBoxColumn1089.HeaderText = "نام";
            DataGridViewTextBoxColumn1089.Name = "DataGridViewTextBoxColumn1089";

            DataGridViewTextBoxColumn1090.HeaderText = "ردیف انبار";
            DataGridViewTextBoxColumn1090.Name = "DataGridViewTextBoxColumn1090";
            DataGridViewTextBoxColumn1090.Visible = false;
            DataGridViewTextBoxColumn1091.HeaderText = "انبار";
            DataGridViewTextBoxColumn1091.Name = "DataGridViewTextBoxColumn1091";
            DataGridViewTextBoxColumn1092.HeaderText = "مقدار";
            DataGridViewTextBoxColumn1092.Name = "DataGridViewTextBoxColumn1092";
            DataGridViewTextBoxColumn1093.HeaderText = "واحد";
            DataGridViewTextBoxColumn1093.Name = "DataGridViewTextBoxColumn1093";

            System.Windows.Forms.DataGridViewCellStyle DataGridViewCellStyle120 = new System.Windows.Forms.DataGridViewCellStyle();
            DataGridViewCellStyle120.Format = "N0";

            DataGridViewTextBoxColumn1094.DefaultCellStyle = DataGridViewCellStyle120;
            DataGridViewTextBoxColumn1094.HeaderText = "مبلغ";
            DataGridViewTextBoxColumn1094.Name = "DataGridViewTextBoxColumn1094";

            System.Windows.Forms.DataGridViewCellStyle DataGridViewCellStyle121 = new System.Windows.Forms.DataGridViewCellStyle();
            DataGridViewCellStyle121.Format = "N0";

            DataGridViewTextBoxColumn1095.DefaultCellStyle = DataGridViewCellStyle121;
            DataGridViewTextBoxColumn1095.HeaderText = "جمع";
            DataGridViewTextBoxColumn1095.Name = "DataGridViewTextBoxColumn1095";

            DataGridViewTextBoxColumn1096.HeaderText = "کد";
            DataGridViewTextBoxColumn1096.Name = "DataGridViewTextBoxColumn1096";
            DataGridViewTextBoxColumn1096.Visible = false;
            DataGridViewTextBoxColumn1097.HeaderText = "شرح اقلام";
            DataGridViewTextBoxColumn1097.Name = "DataGridViewTextBoxColumn1097";
            DataGridViewTextBoxColumn1097.Visible = false;
            DataGridViewTextBoxColumn1098.HeaderText = "تخفیف";
            DataGridViewTextBoxColumn1098.Name = "DataGridViewTextBoxColumn1098";
            DataGridViewTextBoxColumn1098.Visible = false;
            DataGridViewTextBoxColumn1099.HeaderText = "سریال کالا";
            DataGridViewTextBoxColumn1099.Name = "DataGridViewTextBoxColumn1099";
            DataGridViewTextBoxColumn1099.Visible = false;
            DataGridViewTextBoxColumn1100.HeaderText = "ردیف واحد";
            DataGridViewTextBoxColumn1100.Name = "DataGridViewTextBoxColumn1100";
            DataGridViewTextBoxColumn1100.Visible = false;
            DataGridViewTextBoxColumn1101.HeaderText = "واحد کل";
            DataGridViewTextBoxColumn1101.Name = "DataGridViewTextBoxColumn1101";
            DataGridViewTextBoxColumn1101.Visible = false;
            DataGridViewTextBoxColumn1102.HeaderText = "ردیف کالا";
            DataGridViewTextBoxColumn1102.Name = "DataGridViewTextBoxColumn1102";
            DataGridViewTextBoxColumn1102.Visible = false;
            DataGridViewTextBoxColumn1103.HeaderText = "کد";
            DataGridViewTextBoxColumn1103.Name = "DataGridViewTextBoxColumn1103";

            DataGridViewTextBoxColumn1104.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            DataGridViewTextBoxColumn1104.HeaderText = "نام";
            DataGridViewTextBoxColumn1104.Name = "DataGridViewTextBoxColumn1104";

            DataGridViewTextBoxColumn1105.HeaderText = "ردیف انبار";
            DataGridViewTextBoxColumn1105.Name = "DataGridViewTextBoxColumn1105";
            DataGridViewTextBoxColumn1105.Visible = false;
            DataGridViewTextBoxColumn1106.HeaderText = "انبار";
            DataGridViewTextBoxColumn1106.Name = "DataGridViewTextBoxColumn1106";
            DataGridViewTextBoxColumn1107.HeaderText = "مقدار";
            DataGridViewTextBoxColumn1107.Name = "DataGridViewTextBoxColumn1107";
            DataGridViewTextBoxColumn1108.HeaderText = "واحد";
            DataGridViewTextBoxColumn1108.Name = "DataGridViewTextBoxColumn1108";

            System.Windows.Forms.DataGridViewCellStyle DataGridViewCellStyle122 = new System.Windows.Forms.DataGridViewCellStyle();
            DataGridViewCellStyle122.Format = "N0";

            DataGridViewTextBoxColumn1109.DefaultCellStyle = DataGridViewCellStyle122;
            DataGridViewTextBoxColumn1109.HeaderText = "مبلغ";
            DataGridViewTextBoxColumn1109.Name = "DataGridViewTextBoxColumn1109";

            System.Windows.Forms.DataGridViewCellStyle DataGridViewCellStyle123 = new System.Windows.Forms.DataGridViewCellStyle();
            DataGridViewCellStyle123.Format = "N0";

            DataGridViewTextBoxColumn1110.DefaultCellStyle = DataGridViewCellStyle123;
            DataGridViewTextBoxColumn1110.HeaderText = "جمع";
            DataGridViewTextBoxColumn1110.Name = "DataGridViewTextBoxColumn1110";

            DataGridViewTextBoxColumn1111.HeaderText = "کد";
            DataGridViewTextBoxColumn1111.Name = "DataGridViewTextBoxColumn1111";
            DataGridViewTextBoxColumn1111.Visible = false;
            DataGridViewTextBoxColumn1112.HeaderText = "شرح اقلام";
            DataGridViewTextBoxColumn1112.Name = "DataGridViewTextBoxColumn1112";
            DataGridViewTextBoxColumn1112.Visible = false;
            DataGridViewTextBoxColumn1113.HeaderText = "تخفیف";
            DataGridViewTextBoxColumn1113.Name = "DataGridViewTextBoxColumn1113";
            DataGridViewTextBoxColumn1113.Visible = false;
            DataGridViewTextBoxColumn1114.HeaderText = "سریال کالا";
            DataGridViewTextBoxColumn1114.Name = "DataGridViewTextBoxColumn1114";
            DataGridViewTextBoxColumn1114.Visible = false;
            DataGridViewTextBoxColumn1115.HeaderText = "ردیف واحد";
            DataGridViewTextBoxColumn1115.Name = "DataGridViewTextBoxColumn1115";
            DataGridViewTextBoxColumn1115.Visible = false;
            DataGridViewTextBoxColumn1116.HeaderText = "واحد کل";
            DataGridViewTextBoxColumn1116.Name = "DataGridViewTextBoxColumn1116";
            DataGridViewTextBoxColumn1116.Visible = false;
            DataGridViewTextBoxColumn1117.HeaderText = "ردیف کالا";
            DataGridViewTextBoxColumn1117.Name = "DataGridViewTextBoxColumn1117";
            DataGridViewTextBoxColumn1117.Visible = false;
            DataGridViewTextBoxColumn1118.HeaderText = "کد";
            DataGridViewTextBoxColumn1118.Name = "DataGridViewTextBoxColumn1118";

            DataGridViewTextBoxColumn1119.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            DataGridViewTextBoxColumn1119.HeaderText = "نام";
            DataGridViewTextBoxColumn1119.Name = "DataGridViewTextBoxColumn1119";

            DataGridViewTextBoxColumn1120.HeaderText = "ردیف انبار";
            DataGridViewTextBoxColumn1120.Name = "DataGridViewTextBoxColumn1120";
            DataGridViewTextBoxColumn1120.Visible = false;
            DataGridViewTextBoxColumn1121.HeaderText = "انبار";
            DataGridViewTextBoxColumn1121.Name = "DataGridViewTextBoxColumn1121";
            DataGridViewTextBoxColumn1122.HeaderText = "مقدار";
            DataGridViewTextBoxColumn1122.Name = "DataGridViewTextBoxColumn1122";
            DataGridViewTextBoxColumn1123.HeaderText = "واحد";
            DataGridViewTextBoxColumn1123.Name = "DataGridViewTextBoxColumn1123";

            System.Windows.Forms.DataGridViewCellStyle DataGridViewCellStyle124 = new System.Windows.Forms.DataGridViewCellStyle();
            DataGridViewCellStyle124.Format = "N0";

            DataGridViewTextBoxColumn1124.DefaultCellStyle = DataGridViewCellStyle124;
            DataGridViewTextBoxColumn1124.HeaderText = "مبلغ";
            DataGridViewTextBoxColumn1124.Name = "DataGridViewTextBoxColumn1124";

            System.Windows.Forms.DataGridViewCellStyle DataGridViewCellStyle125 = new System.Windows.Forms.DataGridViewCellStyle();
            DataGridViewCellStyle125.Format = "N0";

            DataGridViewTextBoxColumn1125.DefaultCellStyle = DataGridViewCellStyle125;
            DataGridViewTextBoxColumn1125.HeaderText = "جمع";
            DataGridViewTextBoxColumn1125.Name = "DataGridViewTextBoxColumn1125";

            DataGridViewTextBoxColumn1216.HeaderText = "کد";
            DataGridViewTextBoxColumn1216.Name = "DataGridViewTextBoxColumn1216";
            DataGridViewTextBoxColumn1216.ReadOnly = true;
            DataGridViewTextBoxColumn1216.Visible = false;
            DataGridViewTextBoxColumn1217.HeaderText = "شرح اقلام";
            DataGridViewTextBoxColumn1217.Name = "DataGridViewTextBoxColumn1217";
            DataGridViewTextBoxColumn1217.ReadOnly = true;
            DataGridViewTextBoxColumn1217.Visible = false;
            DataGridViewTextBoxColumn1218.HeaderText = "تخفیف";
            DataGridViewTextBoxColumn1218.Name = "DataGridViewTextBoxColumn1218";
            DataGridViewTextBoxColumn1218.ReadOnly = true;
            DataGridViewTextBoxColumn1218.Visible = false;
            DataGridViewTextBoxColumn1219.HeaderText = "سریال کالا";
            DataGridViewTextBoxColumn1219.Name = "DataGridViewTextBoxColumn1219";
            DataGridViewTextBoxColumn1219.ReadOnly = true;
            DataGridViewTextBoxColumn1219.Visible = false;
            DataGridViewTextBoxColumn1220.HeaderText = "ردیف واحد";
            DataGridViewTextBoxColumn1220.Name = "DataGridViewTextBoxColumn1220";
            DataGridViewTextBoxColumn1220.ReadOnly = true;
            DataGridViewTextBoxColumn1220.Visible = false;
            DataGridViewTextBoxColumn1221.HeaderText = "واحد کل";
            DataGridViewTextBoxColumn1221.Name = "DataGridViewTextBoxColumn1221";
            DataGridViewTextBoxColumn1221.ReadOnly = true;
            DataGridViewTextBoxColumn1221.Visible = false;
            DataGridViewTextBoxColumn1222.HeaderText = "ردیف کالا";
            DataGridViewTextBoxColumn1222.Name = "DataGridViewTextBoxColumn1222";
            DataGridViewTextBoxColumn1222.ReadOnly = true;
            DataGridViewTextBoxColumn1222.Visible = false;
            DataGridViewTextBoxColumn1223.HeaderText = "کد";
            DataGridViewTextBoxColumn1223.Name = "DataGridViewTextBoxColumn1223";
            DataGridViewTextBoxColumn1223.ReadOnly = true;

            DataGridViewTextBoxColumn1224.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            DataGridViewTextBoxColumn1224.HeaderText = "نام";
            DataGridViewTextBoxColumn1224.Name = "DataGridViewTextBoxColumn1224";
            DataGridViewTextBoxColumn1224.ReadOnly = true;

            DataGridViewTextBoxColumn1225.HeaderText = "ردیف انبار";
            DataGridViewTextBoxColumn1225.Name = "DataGridViewTextBoxColumn1225";
            DataGridViewTextBoxColumn1225.ReadOnly = true;
            DataGridViewTextBoxColumn1225.Visible = false;
            DataGridViewTextBoxColumn1226.HeaderText = "انبار";
            DataGridViewTextBoxColumn1226.Name = "DataGridViewTextBoxColumn1226";
            DataGridViewTextBoxColumn1226.ReadOnly = true;
            DataGridViewTextBoxColumn1227.HeaderText = "مقدار";
            DataGridViewTextBoxColumn1227.Name = "DataGridViewTextBoxColumn1227";
            DataGridViewTextBoxColumn1227.ReadOnly = true;
            DataGridViewTextBoxColumn1228.HeaderText = "واحد";
            DataGridViewTextBoxColumn1228.Name = "DataGridViewTextBoxColumn1228";
            DataGridViewTextBoxColumn1228.ReadOnly = true;

            System.Windows.Forms.DataGridViewCellStyle DataGridViewCellStyle126 = new System.Windows.Forms.DataGridViewCellStyle();
            DataGridViewCellStyle126.Format = "N0";

            DataGridViewTextBoxColumn1229.DefaultCellStyle = DataGridViewCellStyle126;
            DataGridViewTextBoxColumn1229.HeaderText = "مبلغ";
            DataGridViewTextBoxColumn1229.Name = "DataGridViewTextBoxColumn1229";

            System.Windows.Forms.DataGridViewCellStyle DataGridViewCellStyle127 = new System.Windows.Forms.DataGridViewCellStyle();
            DataGridViewCellStyle127.Format = "N0";

            DataGridViewTextBoxColumn1230.DefaultCellStyle = DataGridViewCellStyle127;
            DataGridViewTextBoxColumn1230.HeaderText = "جمع";
            DataGridViewTextBoxColumn1230.Name = "DataGridViewTextBoxColumn1230";

            DataGridViewTextBoxColumn1291.HeaderText = "کد";
            DataGridViewTextBoxColumn1291.Name = "DataGridViewTextBoxColumn1291";
            DataGridViewTextBoxColumn1291.Visible = false;
            DataGridViewTextBoxColumn1292.HeaderText = "شرح اقلام";
            DataGridViewTextBoxColumn1292.Name = "DataGridViewTextBoxColumn1292";
            DataGridViewTextBoxColumn1292.Visible = false;
            DataGridViewTextBoxColumn1293.HeaderText = "تخفیف";
            DataGridViewTextBoxColumn1293.Name = "DataGridViewTextBoxColumn1293";
            DataGridViewTextBoxColumn1293.Visible = false;
            DataGridViewTextBoxColumn1294.HeaderText = "سریال کالا";
            DataGridViewTextBoxColumn1294.Name = "DataGridViewTextBoxColumn1294";
            DataGridViewTextBoxColumn1294.Visible = false;
            DataGridViewTextBoxColumn1295.HeaderText = "ردیف واحد";
            DataGridViewTextBoxColumn1295.Name = "DataGridViewTextBoxColumn1295";
            DataGridViewTextBoxColumn1295.Visible = false;
            DataGridViewTextBoxColumn1296.HeaderText = "واحد کل";
            DataGridViewTextBoxColumn1296.Name = "DataGridViewTextBoxColumn1296";
            DataGridViewTextBoxColumn1296.Visible = false;
            DataGridViewTextBoxColumn1297.HeaderText = "ردیف کالا";
            DataGridViewTextBoxColumn1297.Name = "DataGridViewTextBoxColumn1297";
            DataGridViewTextBoxColumn1297.Visible = false;
            DataGridViewTextBoxColumn1298.HeaderText = "کد";
            DataGridViewTextBoxColumn1298.Name = "DataGridViewTextBoxColumn1298";

            DataGridViewTextBoxColumn1299.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            DataGridViewTextBoxColumn1299.HeaderText = "نام";
            DataGridViewTextBoxColumn1299.Name = "DataGridViewTextBoxColumn1299";

            DataGridViewTextBoxColumn1300.HeaderText = "ردیف انبار";
            DataGridViewTextBoxColumn1300.Name = "DataGridViewTextBoxColumn1300";
            DataGridViewTextBoxColumn1300.Visible = false;
            DataGridViewTextBoxColumn1301.HeaderText = "انبار";
            DataGridViewTextBoxColumn1301.Name = "DataGridViewTextBoxColumn1301";
            DataGridViewTextBoxColumn1302.HeaderText = "مقدار";
            DataGridViewTextBoxColumn1302.Name = "DataGridViewTextBoxColumn1302";
            DataGridViewTextBoxColumn1303.HeaderText = "واحد";
            DataGridViewTextBoxColumn1303.Name = "DataGridViewTextBoxColumn1303";

            System.Windows.Forms.DataGridViewCellStyle DataGridViewCellStyle128 = new System.Windows.Forms.DataGridViewCellStyle();
            DataGridViewCellStyle128.Format = "N0";

            DataGridViewTextBoxColumn1304.DefaultCellStyle = DataGridViewCellStyle128;
            DataGridViewTextBoxColumn1304.HeaderText = "مبلغ";
            DataGridViewTextBoxColumn1304.Name = "DataGridViewTextBoxColumn1304";

            System.Windows.Forms.DataGridViewCellStyle DataGridViewCellStyle129 = new System.Windows.Forms.DataGridViewCellStyle();
            DataGridViewCellStyle129.Format = "N0";

            DataGridViewTextBoxColumn1305.DefaultCellStyle = DataGridViewCellStyle129;
            DataGridViewTextBoxColumn1305.HeaderText = "جمع";
            DataGridViewTextBoxColumn1305.Name = "DataGridViewTextBoxColumn1305";

            //Panel1
            Panel1.Anchor = (AnchorStyles.Bottom | AnchorStyles.Left) | AnchorStyles.Right;
            Panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            Panel1.Controls.Add(StatusStrip1);
            Panel1.Location = new System.Drawing.Point(-1, 549);
            Panel1.Name = "Panel1";
            Panel1.Size = new System.Drawing.Size(901, 32);
            Panel1.TabIndex = 18;
            //StatusStrip1
            StatusStrip1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            StatusStrip1.AutoSize = false;
            StatusStrip1.BackColor = System.Drawing.Color.Transparent;
            StatusStrip1.Dock = System.Windows.Forms.DockStyle.None;
            StatusStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Visible;
            StatusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { TSBDelete, TSBPrint, TSBCancel, ToolStripStatusLabel1, LBLUserName });
            StatusStrip1.Location = new System.Drawing.Point(-12, -1);
            StatusStrip1.Name = "StatusStrip1";
            StatusStrip1.Size = new System.Drawing.Size(912, 31);
            StatusStrip1.Stretch = false;
            StatusStrip1.TabIndex = 4;
            StatusStrip1.Text = "StatusStrip1";
            //TSBDelete
            TSBDelete.AutoSize = false;
            TSBDelete.DropDownButtonWidth = 0;
            TSBDelete.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { ToolStripSeparator1 });
            TSBDelete.Image = ((System.Drawing.Image)resources.GetObject("TSBDelete.Image"));
            TSBDelete.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            TSBDelete.ImageTransparentColor = System.Drawing.Color.Magenta;
            TSBDelete.Name = "TSBDelete";
            TSBDelete.RightToLeft = System.Windows.Forms.RightToLeft.No;
            TSBDelete.Size = new System.Drawing.Size(100, 29);
            TSBDelete.Text = "[ابـطـــــــــال]";
            TSBDelete.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            TSBDelete.TextImageRelation = System.Windows.Forms.TextImageRelation.Overlay;
            TSBDelete.ButtonClick += new System.EventHandler(this.TSBDelete_ButtonClick);
            //ToolStripSeparator1
            ToolStripSeparator1.Name = "ToolStripSeparator1";
            ToolStripSeparator1.Size = new System.Drawing.Size(177, 6);
            //TSBPrint
            TSBPrint.AutoSize = false;
            TSBPrint.DoubleClickEnabled = true;
            TSBPrint.DropDownButtonWidth = 0;
            TSBPrint.Image = ((System.Drawing.Image)resources.GetObject("TSBPrint.Image"));
            TSBPrint.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            TSBPrint.ImageTransparentColor = System.Drawing.Color.Magenta;
            TSBPrint.Name = "TSBPrint";
            TSBPrint.RightToLeft = System.Windows.Forms.RightToLeft.No;
            TSBPrint.Size = new System.Drawing.Size(100, 29);
            TSBPrint.Text = "[چـــــــــــاپ]";
            TSBPrint.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            TSBPrint.TextImageRelation = System.Windows.Forms.TextImageRelation.Overlay;
            TSBPrint.ButtonClick += new System.EventHandler(this.TSBPrint_ButtonClick);
            //TSBCancel
            TSBCancel.AutoSize = false;
            TSBCancel.DropDownButtonWidth = 0;
            TSBCancel.Image = ((System.Drawing.Image)resources.GetObject("TSBCancel.Image"));
            TSBCancel.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            TSBCancel.ImageTransparentColor = System.Drawing.Color.Magenta;
            TSBCancel.Name = "TSBCancel";
            TSBCancel.RightToLeft = System.Windows.Forms.RightToLeft.No;
            TSBCancel.Size = new System.Drawing.Size(100, 29);
            TSBCancel.Text = "[بــــــازگـشت]";
            TSBCancel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            TSBCancel.TextImageRelation = System.Windows.Forms.TextImageRelation.Overlay;
            TSBCancel.ButtonClick += new System.EventHandler(this.TSBCancel_ButtonClick);
            //ToolStripStatusLabel1
            ToolStripStatusLabel1.Name = "ToolStripStatusLabel1";
            ToolStripStatusLabel1.Size = new System.Drawing.Size(585, 26);
            ToolStripStatusLabel1.Spring = true;
            ToolStripStatusLabel1.Text = "[کاربر صادر کننده :]";
            ToolStripStatusLabel1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            //LBLUserName
            LBLUserName.ForeColor = System.Drawing.Color.Blue;
            LBLUserName.Name = "LBLUserName";
            LBLUserName.Size = new System.Drawing.Size(12, 26);
            LBLUserName.Text = "-";
            LBLUserName.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            //PanelEx1
            PanelEx1.CanvasColor = System.Drawing.SystemColors.Control;
            PanelEx1.ColorSchemeStyle = eDotNetBarStyle.StyleManagerControlled;
            PanelEx1.Controls.Add(GroupBox3);
            PanelEx1.Controls.Add(GroupBox1);
            PanelEx1.Controls.Add(TCTolid);
            PanelEx1.Controls.Add(GroupBox4);
            PanelEx1.DisabledBackColor = System.Drawing.Color.Empty;
            PanelEx1.Dock = System.Windows.Forms.DockStyle.Fill;
            PanelEx1.Location = new System.Drawing.Point(0, 0);
            PanelEx1.Name = "PanelEx1";
            PanelEx1.Size = new System.Drawing.Size(899, 579);
            PanelEx1.Style.Alignment = System.Drawing.StringAlignment.Center;
            PanelEx1.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            PanelEx1.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            PanelEx1.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            PanelEx1.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            PanelEx1.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            PanelEx1.Style.GradientAngle = 90;
            PanelEx1.TabIndex = 19;
            //moeinCodeDataGridViewTextBoxColumn
            moeinCodeDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            moeinCodeDataGridViewTextBoxColumn.DataPropertyName = "MoeinCode";
            moeinCodeDataGridViewTextBoxColumn.HeaderText = "[کد معین]";
            moeinCodeDataGridViewTextBoxColumn.Name = "moeinCodeDataGridViewTextBoxColumn";
            moeinCodeDataGridViewTextBoxColumn.ReadOnly = true;
            moeinCodeDataGridViewTextBoxColumn.Width = 78;
            //moeinNameDataGridViewTextBoxColumn
            moeinNameDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            moeinNameDataGridViewTextBoxColumn.DataPropertyName = "MoeinName";
            moeinNameDataGridViewTextBoxColumn.HeaderText = "[نام معین]";
            moeinNameDataGridViewTextBoxColumn.Name = "moeinNameDataGridViewTextBoxColumn";
            moeinNameDataGridViewTextBoxColumn.ReadOnly = true;
            moeinNameDataGridViewTextBoxColumn.Width = 80;
            //tafsilCodeDataGridViewTextBoxColumn
            tafsilCodeDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            tafsilCodeDataGridViewTextBoxColumn.DataPropertyName = "TafsilCode";
            tafsilCodeDataGridViewTextBoxColumn.HeaderText = "[کد تفصیلی]";
            tafsilCodeDataGridViewTextBoxColumn.Name = "tafsilCodeDataGridViewTextBoxColumn";
            tafsilCodeDataGridViewTextBoxColumn.ReadOnly = true;
            tafsilCodeDataGridViewTextBoxColumn.Width = 91;
            //tafsilNameDataGridViewTextBoxColumn
            tafsilNameDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            tafsilNameDataGridViewTextBoxColumn.DataPropertyName = "TafsilName";
            tafsilNameDataGridViewTextBoxColumn.HeaderText = "[نام تفصیلی]";
            tafsilNameDataGridViewTextBoxColumn.Name = "tafsilNameDataGridViewTextBoxColumn";
            tafsilNameDataGridViewTextBoxColumn.ReadOnly = true;
            tafsilNameDataGridViewTextBoxColumn.Width = 93;
            //typeNameDataGridViewTextBoxColumn
            typeNameDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            typeNameDataGridViewTextBoxColumn.DataPropertyName = "TypeName";
            typeNameDataGridViewTextBoxColumn.HeaderText = "[نوع هزینه]";
            typeNameDataGridViewTextBoxColumn.Name = "typeNameDataGridViewTextBoxColumn";
            typeNameDataGridViewTextBoxColumn.ReadOnly = true;
            typeNameDataGridViewTextBoxColumn.Width = 84;
            //priceDataGridViewTextBoxColumn2
            priceDataGridViewTextBoxColumn2.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            priceDataGridViewTextBoxColumn2.DataPropertyName = "Price";
            System.Windows.Forms.DataGridViewCellStyle DataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            DataGridViewCellStyle2.Format = "N0";
            DataGridViewCellStyle2.NullValue = null;
            priceDataGridViewTextBoxColumn2.DefaultCellStyle = DataGridViewCellStyle2;
            priceDataGridViewTextBoxColumn2.HeaderText = "[قیمت]";
            priceDataGridViewTextBoxColumn2.Name = "priceDataGridViewTextBoxColumn2";
            priceDataGridViewTextBoxColumn2.ReadOnly = true;
            priceDataGridViewTextBoxColumn2.Width = 66;
            //descriptionDataGridViewTextBoxColumn2
            descriptionDataGridViewTextBoxColumn2.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            descriptionDataGridViewTextBoxColumn2.DataPropertyName = "Description";
            descriptionDataGridViewTextBoxColumn2.HeaderText = "[شرح]";
            descriptionDataGridViewTextBoxColumn2.Name = "descriptionDataGridViewTextBoxColumn2";
            descriptionDataGridViewTextBoxColumn2.ReadOnly = true;
            //moeinGuidDataGridViewTextBoxColumn
            moeinGuidDataGridViewTextBoxColumn.DataPropertyName = "MoeinGuid";
            moeinGuidDataGridViewTextBoxColumn.HeaderText = "MoeinGuid";
            moeinGuidDataGridViewTextBoxColumn.Name = "moeinGuidDataGridViewTextBoxColumn";
            moeinGuidDataGridViewTextBoxColumn.ReadOnly = true;
            moeinGuidDataGridViewTextBoxColumn.Visible = false;
            //tafsilGuidDataGridViewTextBoxColumn
            tafsilGuidDataGridViewTextBoxColumn.DataPropertyName = "TafsilGuid";
            tafsilGuidDataGridViewTextBoxColumn.HeaderText = "TafsilGuid";
            tafsilGuidDataGridViewTextBoxColumn.Name = "tafsilGuidDataGridViewTextBoxColumn";
            tafsilGuidDataGridViewTextBoxColumn.ReadOnly = true;
            tafsilGuidDataGridViewTextBoxColumn.Visible = false;
            //typeDataGridViewTextBoxColumn
            typeDataGridViewTextBoxColumn.DataPropertyName = "Type";
            typeDataGridViewTextBoxColumn.HeaderText = "Type";
            typeDataGridViewTextBoxColumn.Name = "typeDataGridViewTextBoxColumn";
            typeDataGridViewTextBoxColumn.ReadOnly = true;
            typeDataGridViewTextBoxColumn.Visible = false;
            //guidDataGridViewTextBoxColumn2
            guidDataGridViewTextBoxColumn2.DataPropertyName = "Guid";
            guidDataGridViewTextBoxColumn2.HeaderText = "Guid";
            guidDataGridViewTextBoxColumn2.Name = "guidDataGridViewTextBoxColumn2";
            guidDataGridViewTextBoxColumn2.ReadOnly = true;
            guidDataGridViewTextBoxColumn2.Visible = false;
            //modifiedDataGridViewTextBoxColumn2
            modifiedDataGridViewTextBoxColumn2.DataPropertyName = "Modified";
            modifiedDataGridViewTextBoxColumn2.HeaderText = "Modified";
            modifiedDataGridViewTextBoxColumn2.Name = "modifiedDataGridViewTextBoxColumn2";
            modifiedDataGridViewTextBoxColumn2.ReadOnly = true;
            modifiedDataGridViewTextBoxColumn2.Visible = false;
            //contextGuidDataGridViewTextBoxColumn2
            contextGuidDataGridViewTextBoxColumn2.DataPropertyName = "ContextGuid";
            contextGuidDataGridViewTextBoxColumn2.HeaderText = "ContextGuid";
            contextGuidDataGridViewTextBoxColumn2.Name = "contextGuidDataGridViewTextBoxColumn2";
            contextGuidDataGridViewTextBoxColumn2.ReadOnly = true;
            contextGuidDataGridViewTextBoxColumn2.Visible = false;
            //statusDataGridViewCheckBoxColumn2
            statusDataGridViewCheckBoxColumn2.DataPropertyName = "Status";
            statusDataGridViewCheckBoxColumn2.HeaderText = "Status";
            statusDataGridViewCheckBoxColumn2.Name = "statusDataGridViewCheckBoxColumn2";
            statusDataGridViewCheckBoxColumn2.ReadOnly = true;
            statusDataGridViewCheckBoxColumn2.Visible = false;
            //masterGuidDataGridViewTextBoxColumn2
            masterGuidDataGridViewTextBoxColumn2.DataPropertyName = "MasterGuid";
            masterGuidDataGridViewTextBoxColumn2.HeaderText = "MasterGuid";
            masterGuidDataGridViewTextBoxColumn2.Name = "masterGuidDataGridViewTextBoxColumn2";
            masterGuidDataGridViewTextBoxColumn2.ReadOnly = true;
            masterGuidDataGridViewTextBoxColumn2.Visible = false;
            //moeinDataGridViewTextBoxColumn
            moeinDataGridViewTextBoxColumn.DataPropertyName = "Moein";
            moeinDataGridViewTextBoxColumn.HeaderText = "Moein";
            moeinDataGridViewTextBoxColumn.Name = "moeinDataGridViewTextBoxColumn";
            moeinDataGridViewTextBoxColumn.ReadOnly = true;
            moeinDataGridViewTextBoxColumn.Visible = false;
            //tafsilDataGridViewTextBoxColumn
            tafsilDataGridViewTextBoxColumn.DataPropertyName = "Tafsil";
            tafsilDataGridViewTextBoxColumn.HeaderText = "Tafsil";
            tafsilDataGridViewTextBoxColumn.Name = "tafsilDataGridViewTextBoxColumn";
            tafsilDataGridViewTextBoxColumn.ReadOnly = true;
            tafsilDataGridViewTextBoxColumn.Visible = false;
            //FRMTolid
            AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            BackColor = System.Drawing.Color.Gainsboro;
            ClientSize = new System.Drawing.Size(899, 579);
            Controls.Add(Panel1);
            Controls.Add(PanelEx1);
            Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            MinimizeBox = false;
            Name = "FRMTolid";
            ShowInTaskbar = false;
            StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            Text = "[رسید تولید]";
            WindowState = System.Windows.Forms.FormWindowState.Maximized;
            Load += new System.EventHandler(this.FRMTolid_Load);
            KeyDown += new System.Windows.Forms.KeyEventHandler(this.FRMTolid_KeyDown);
            GroupBox4.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)PIC).EndInit();
            GroupBox3.ResumeLayout(false);
            GroupBox3.PerformLayout();
            GroupBox1.ResumeLayout(false);
            GroupBox1.PerformLayout();
            TCTolid.ResumeLayout(false);
            TBTolidi.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)DGridExport).EndInit();
            TBMavad.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)DGridMavad).EndInit();
            TBHazine.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)DGHazine).EndInit();
            ((System.ComponentModel.ISupportInitialize)HazineBindingSource).EndInit();
            Panel1.ResumeLayout(false);
            StatusStrip1.ResumeLayout(false);
            StatusStrip1.PerformLayout();
            PanelEx1.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
