namespace AccountingUi.Tolid
{
    using System.Diagnostics;
    using System.Windows.Forms;
    using DevComponents.DotNetBar;
    using FormCustom;
    using Microsoft.VisualBasic;
    using Microsoft.VisualBasic.CompilerServices;

    public partial class FRMTolid : FormExtention
    {
        [DebuggerNonUserCode]
        [DebuggerStepThrough]
        private void InitializeComponentPart5()
        {
            DataGridViewCellStyle dataGridViewCellStyleTanzim = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyleBaravordAvalie = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyleAmvalTanzim = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyleAmvalAvalie = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyleTanzimUmum = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyleEmzaKardandeTanzim = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyleEmzaKardandeAvalie = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyleEmzaKardandeJam = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyleTakmilTanzim = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyleTakmilAvalie = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyleChekTanzim = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyleChekAvalie = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyleKartXarjTanzim = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyleKartXarjAvalie = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyleGorohTafsiliTanzim = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyleGorohTafsiliAvalie = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyleGorohTafsiliNaghdi = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyleGorohTafsiliJam = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyleBargashtTanzim = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyleBargashtAvalie = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyleBargashtNaghdi = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyleBargashtJam = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle6 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle7 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle12 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle13 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle18 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle19 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle24 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle25 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle30 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle31 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle36 = new DataGridViewCellStyle();

            DataGridViewTextBoxColumn1279.Visible = false;

            // DataGridViewTextBoxColumn1280
            DataGridViewTextBoxColumn1280.HeaderText = "ردیف واحد";
            DataGridViewTextBoxColumn1280.Name = "DataGridViewTextBoxColumn1280";
            DataGridViewTextBoxColumn1280.Visible = false;

            // DataGridViewTextBoxColumn1281
            DataGridViewTextBoxColumn1281.HeaderText = "واحد کل";
            DataGridViewTextBoxColumn1281.Name = "DataGridViewTextBoxColumn1281";
            DataGridViewTextBoxColumn1281.Visible = false;

            // DataGridViewTextBoxColumn1282
            DataGridViewTextBoxColumn1282.HeaderText = "ردیف کالا";
            DataGridViewTextBoxColumn1282.Name = "DataGridViewTextBoxColumn1282";
            DataGridViewTextBoxColumn1282.Visible = false;

            // DataGridViewTextBoxColumn1283
            DataGridViewTextBoxColumn1283.HeaderText = "کد";
            DataGridViewTextBoxColumn1283.Name = "DataGridViewTextBoxColumn1283";

            // DataGridViewTextBoxColumn1284
            DataGridViewTextBoxColumn1284.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            DataGridViewTextBoxColumn1284.HeaderText = "نام";
            DataGridViewTextBoxColumn1284.Name = "DataGridViewTextBoxColumn1284";

            // DataGridViewTextBoxColumn1285
            DataGridViewTextBoxColumn1285.HeaderText = "ردیف انبار";
            DataGridViewTextBoxColumn1285.Name = "DataGridViewTextBoxColumn1285";
            DataGridViewTextBoxColumn1285.Visible = false;

            // DataGridViewTextBoxColumn1286
            DataGridViewTextBoxColumn1286.HeaderText = "انبار";
            DataGridViewTextBoxColumn1286.Name = "DataGridViewTextBoxColumn1286";

            // DataGridViewTextBoxColumn1287
            DataGridViewTextBoxColumn1287.HeaderText = "مقدار";
            DataGridViewTextBoxColumn1287.Name = "DataGridViewTextBoxColumn1287";

            // DataGridViewTextBoxColumn1288
            DataGridViewTextBoxColumn1288.HeaderText = "واحد";
            DataGridViewTextBoxColumn1288.Name = "DataGridViewTextBoxColumn1288";

            // DataGridViewTextBoxColumn1289
            dataGridViewCellStyleTanzim.Format = "N0";
            DataGridViewTextBoxColumn1289.DefaultCellStyle = dataGridViewCellStyleTanzim;
            DataGridViewTextBoxColumn1289.HeaderText = "مبلغ";
            DataGridViewTextBoxColumn1289.Name = "DataGridViewTextBoxColumn1289";

            // DataGridViewTextBoxColumn1290
            dataGridViewCellStyleBaravordAvalie.Format = "N0";
            DataGridViewTextBoxColumn1290.DefaultCellStyle = dataGridViewCellStyleBaravordAvalie;
            DataGridViewTextBoxColumn1290.HeaderText = "جمع";
            DataGridViewTextBoxColumn1290.Name = "DataGridViewTextBoxColumn1290";

            // DataGridViewTextBoxColumn1231
            DataGridViewTextBoxColumn1231.HeaderText = "کد";
            DataGridViewTextBoxColumn1231.Name = "DataGridViewTextBoxColumn1231";
            DataGridViewTextBoxColumn1231.Visible = false;

            // DataGridViewTextBoxColumn1232
            DataGridViewTextBoxColumn1232.HeaderText = "شرح اقلام";
            DataGridViewTextBoxColumn1232.Name = "DataGridViewTextBoxColumn1232";
            DataGridViewTextBoxColumn1232.Visible = false;

            // DataGridViewTextBoxColumn1233
            DataGridViewTextBoxColumn1233.HeaderText = "تخفیف";
            DataGridViewTextBoxColumn1233.Name = "DataGridViewTextBoxColumn1233";
            DataGridViewTextBoxColumn1233.Visible = false;

            // DataGridViewTextBoxColumn1234
            DataGridViewTextBoxColumn1234.HeaderText = "سریال کالا";
            DataGridViewTextBoxColumn1234.Name = "DataGridViewTextBoxColumn1234";
            DataGridViewTextBoxColumn1234.Visible = false;

            // DataGridViewTextBoxColumn1235
            DataGridViewTextBoxColumn1235.HeaderText = "ردیف واحد";
            DataGridViewTextBoxColumn1235.Name = "DataGridViewTextBoxColumn1235";
            DataGridViewTextBoxColumn1235.Visible = false;

            // DataGridViewTextBoxColumn1236
            DataGridViewTextBoxColumn1236.HeaderText = "واحد کل";
            DataGridViewTextBoxColumn1236.Name = "DataGridViewTextBoxColumn1236";
            DataGridViewTextBoxColumn1236.Visible = false;

            // DataGridViewTextBoxColumn1237
            DataGridViewTextBoxColumn1237.HeaderText = "ردیف کالا";
            DataGridViewTextBoxColumn1237.Name = "DataGridViewTextBoxColumn1237";
            DataGridViewTextBoxColumn1237.Visible = false;

            // DataGridViewTextBoxColumn1238
            DataGridViewTextBoxColumn1238.HeaderText = "کد";
            DataGridViewTextBoxColumn1238.Name = "DataGridViewTextBoxColumn1238";

            // DataGridViewTextBoxColumn1239
            DataGridViewTextBoxColumn1239.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            DataGridViewTextBoxColumn1239.HeaderText = "نام";
            DataGridViewTextBoxColumn1239.Name = "DataGridViewTextBoxColumn1239";

            // DataGridViewTextBoxColumn1240
            DataGridViewTextBoxColumn1240.HeaderText = "ردیف انبار";
            DataGridViewTextBoxColumn1240.Name = "DataGridViewTextBoxColumn1240";
            DataGridViewTextBoxColumn1240.Visible = false;

            // DataGridViewTextBoxColumn1241
            DataGridViewTextBoxColumn1241.HeaderText = "انبار";
            DataGridViewTextBoxColumn1241.Name = "DataGridViewTextBoxColumn1241";

            // DataGridViewTextBoxColumn1242
            DataGridViewTextBoxColumn1242.HeaderText = "مقدار";
            DataGridViewTextBoxColumn1242.Name = "DataGridViewTextBoxColumn1242";

            // DataGridViewTextBoxColumn1243
            DataGridViewTextBoxColumn1243.HeaderText = "واحد";
            DataGridViewTextBoxColumn1243.Name = "DataGridViewTextBoxColumn1243";

            // DataGridViewTextBoxColumn1244
            dataGridViewCellStyleAmvalTanzim.Format = "N0";
            DataGridViewTextBoxColumn1244.DefaultCellStyle = dataGridViewCellStyleAmvalTanzim;
            DataGridViewTextBoxColumn1244.HeaderText = "مبلغ";
            DataGridViewTextBoxColumn1244.Name = "DataGridViewTextBoxColumn1244";

            // DataGridViewTextBoxColumn1245
            dataGridViewCellStyleAmvalAvalie.Format = "N0";
            DataGridViewTextBoxColumn1245.DefaultCellStyle = dataGridViewCellStyleAmvalAvalie;
            DataGridViewTextBoxColumn1245.HeaderText = "جمع";
            DataGridViewTextBoxColumn1245.Name = "DataGridViewTextBoxColumn1245";

            // DataGridViewTextBoxColumn1246
            DataGridViewTextBoxColumn1246.HeaderText = "کد";
            DataGridViewTextBoxColumn1246.Name = "DataGridViewTextBoxColumn1246";
            DataGridViewTextBoxColumn1246.Visible = false;

            // DataGridViewTextBoxColumn1247
            DataGridViewTextBoxColumn1247.HeaderText = "شرح اقلام";
            DataGridViewTextBoxColumn1247.Name = "DataGridViewTextBoxColumn1247";
            DataGridViewTextBoxColumn1247.Visible = false;

            // DataGridViewTextBoxColumn1248
            DataGridViewTextBoxColumn1248.HeaderText = "تخفیف";
            DataGridViewTextBoxColumn1248.Name = "DataGridViewTextBoxColumn1248";
            DataGridViewTextBoxColumn1248.Visible = false;

            // DataGridViewTextBoxColumn1249
            DataGridViewTextBoxColumn1249.HeaderText = "سریال کالا";
            DataGridViewTextBoxColumn1249.Name = "DataGridViewTextBoxColumn1249";
            DataGridViewTextBoxColumn1249.Visible = false;

            // DataGridViewTextBoxColumn1250
            DataGridViewTextBoxColumn1250.HeaderText = "ردیف واحد";
            DataGridViewTextBoxColumn1250.Name = "DataGridViewTextBoxColumn1250";
            DataGridViewTextBoxColumn1250.Visible = false;

            // DataGridViewTextBoxColumn1251
            DataGridViewTextBoxColumn1251.HeaderText = "واحد کل";
            DataGridViewTextBoxColumn1251.Name = "DataGridViewTextBoxColumn1251";
            DataGridViewTextBoxColumn1251.Visible = false;

            // DataGridViewTextBoxColumn1252
            DataGridViewTextBoxColumn1252.HeaderText = "ردیف کالا";
            DataGridViewTextBoxColumn1252.Name = "DataGridViewTextBoxColumn1252";
            DataGridViewTextBoxColumn1252.Visible = false;

            // DataGridViewTextBoxColumn1253
            DataGridViewTextBoxColumn1253.HeaderText = "کد";
            DataGridViewTextBoxColumn1253.Name = "DataGridViewTextBoxColumn1253";

            // DataGridViewTextBoxColumn1254
            DataGridViewTextBoxColumn1254.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            DataGridViewTextBoxColumn1254.HeaderText = "نام";
            DataGridViewTextBoxColumn1254.Name = "DataGridViewTextBoxColumn1254";

            // DataGridViewTextBoxColumn1255
            DataGridViewTextBoxColumn1255.HeaderText = "ردیف انبار";
            DataGridViewTextBoxColumn1255.Name = "DataGridViewTextBoxColumn1255";
            DataGridViewTextBoxColumn1255.Visible = false;

            // DataGridViewTextBoxColumn1256
            DataGridViewTextBoxColumn1256.HeaderText = "انبار";
            DataGridViewTextBoxColumn1256.Name = "DataGridViewTextBoxColumn1256";

            // DataGridViewTextBoxColumn1257
            DataGridViewTextBoxColumn1257.HeaderText = "مقدار";
            DataGridViewTextBoxColumn1257.Name = "DataGridViewTextBoxColumn1257";

            // DataGridViewTextBoxColumn1258
            DataGridViewTextBoxColumn1258.HeaderText = "واحد";
            DataGridViewTextBoxColumn1258.Name = "DataGridViewTextBoxColumn1258";

            // DataGridViewTextBoxColumn1259
            dataGridViewCellStyleTanzimUmum.Format = "N0";
            DataGridViewTextBoxColumn1259.DefaultCellStyle = dataGridViewCellStyleTanzimUmum;
            DataGridViewTextBoxColumn1259.HeaderText = "مبلغ";
            DataGridViewTextBoxColumn1259.Name = "DataGridViewTextBoxColumn1259";

            // DataGridViewTextBoxColumn1260
            dataGridViewCellStyleEmzaKardandeTanzim.Format = "N0";
            DataGridViewTextBoxColumn1260.DefaultCellStyle = dataGridViewCellStyleEmzaKardandeTanzim;
            DataGridViewTextBoxColumn1260.HeaderText = "جمع";
            DataGridViewTextBoxColumn1260.Name = "DataGridViewTextBoxColumn1260";

            // DataGridViewTextBoxColumn1186
            DataGridViewTextBoxColumn1186.HeaderText = "کد";
            DataGridViewTextBoxColumn1186.Name = "DataGridViewTextBoxColumn1186";
            DataGridViewTextBoxColumn1186.Visible = false;

            // DataGridViewTextBoxColumn1187
            DataGridViewTextBoxColumn1187.HeaderText = "شرح اقلام";
            DataGridViewTextBoxColumn1187.Name = "DataGridViewTextBoxColumn1187";
            DataGridViewTextBoxColumn1187.Visible = false;

            // DataGridViewTextBoxColumn1188
            DataGridViewTextBoxColumn1188.HeaderText = "تخفیف";
            DataGridViewTextBoxColumn1188.Name = "DataGridViewTextBoxColumn1188";
            DataGridViewTextBoxColumn1188.Visible = false;

            // DataGridViewTextBoxColumn1189
            DataGridViewTextBoxColumn1189.HeaderText = "سریال کالا";
            DataGridViewTextBoxColumn1189.Name = "DataGridViewTextBoxColumn1189";
            DataGridViewTextBoxColumn1189.Visible = false;

            // DataGridViewTextBoxColumn1190
            DataGridViewTextBoxColumn1190.HeaderText = "ردیف واحد";
            DataGridViewTextBoxColumn1190.Name = "DataGridViewTextBoxColumn1190";
            DataGridViewTextBoxColumn1190.Visible = false;

            // DataGridViewTextBoxColumn1191
            DataGridViewTextBoxColumn1191.HeaderText = "واحد کل";
            DataGridViewTextBoxColumn1191.Name = "DataGridViewTextBoxColumn1191";
            DataGridViewTextBoxColumn1191.Visible = false;

            // DataGridViewTextBoxColumn1192
            DataGridViewTextBoxColumn1192.HeaderText = "ردیف کالا";
            DataGridViewTextBoxColumn1192.Name = "DataGridViewTextBoxColumn1192";
            DataGridViewTextBoxColumn1192.Visible = false;

            // DataGridViewTextBoxColumn1193
            DataGridViewTextBoxColumn1193.HeaderText = "کد";
            DataGridViewTextBoxColumn1193.Name = "DataGridViewTextBoxColumn1193";

            // DataGridViewTextBoxColumn1194
            DataGridViewTextBoxColumn1194.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            DataGridViewTextBoxColumn1194.HeaderText = "نام";
            DataGridViewTextBoxColumn1194.Name = "DataGridViewTextBoxColumn1194";

            // DataGridViewTextBoxColumn1195
            DataGridViewTextBoxColumn1195.HeaderText = "ردیف انبار";
            DataGridViewTextBoxColumn1195.Name = "DataGridViewTextBoxColumn1195";
            DataGridViewTextBoxColumn1195.Visible = false;

            // DataGridViewTextBoxColumn1196
            DataGridViewTextBoxColumn1196.HeaderText = "انبار";
            DataGridViewTextBoxColumn1196.Name = "DataGridViewTextBoxColumn1196";

            // DataGridViewTextBoxColumn1197
            DataGridViewTextBoxColumn1197.HeaderText = "مقدار";
            DataGridViewTextBoxColumn1197.Name = "DataGridViewTextBoxColumn1197";

            // DataGridViewTextBoxColumn1198
            DataGridViewTextBoxColumn1198.HeaderText = "واحد";
            DataGridViewTextBoxColumn1198.Name = "DataGridViewTextBoxColumn1198";

            // DataGridViewTextBoxColumn1199
            dataGridViewCellStyleEmzaKardandeAvalie.Format = "N0";
            DataGridViewTextBoxColumn1199.DefaultCellStyle = dataGridViewCellStyleEmzaKardandeAvalie;
            DataGridViewTextBoxColumn1199.HeaderText = "مبلغ";
            DataGridViewTextBoxColumn1199.Name = "DataGridViewTextBoxColumn1199";

            // DataGridViewTextBoxColumn1200
            dataGridViewCellStyleEmzaKardandeJam.Format = "N0";
            DataGridViewTextBoxColumn1200.DefaultCellStyle = dataGridViewCellStyleEmzaKardandeJam;
            DataGridViewTextBoxColumn1200.HeaderText = "جمع";
            DataGridViewTextBoxColumn1200.Name = "DataGridViewTextBoxColumn1200";

            // DataGridViewTextBoxColumn1201
            DataGridViewTextBoxColumn1201.HeaderText = "کد";
            DataGridViewTextBoxColumn1201.Name = "DataGridViewTextBoxColumn1201";
            DataGridViewTextBoxColumn1201.Visible = false;

            // DataGridViewTextBoxColumn1202
            DataGridViewTextBoxColumn1202.HeaderText = "شرح اقلام";
            DataGridViewTextBoxColumn1202.Name = "DataGridViewTextBoxColumn1202";
            DataGridViewTextBoxColumn1202.Visible = false;

            // DataGridViewTextBoxColumn1203
            DataGridViewTextBoxColumn1203.HeaderText = "تخفیف";
            DataGridViewTextBoxColumn1203.Name = "DataGridViewTextBoxColumn1203";
            DataGridViewTextBoxColumn1203.Visible = false;

            // DataGridViewTextBoxColumn1204
            DataGridViewTextBoxColumn1204.HeaderText = "سریال کالا";
            DataGridViewTextBoxColumn1204.Name = "DataGridViewTextBoxColumn1204";
            DataGridViewTextBoxColumn1204.Visible = false;

            // DataGridViewTextBoxColumn1205
            DataGridViewTextBoxColumn1205.HeaderText = "ردیف واحد";
            DataGridViewTextBoxColumn1205.Name = "DataGridViewTextBoxColumn1205";
            DataGridViewTextBoxColumn1205.Visible = false;

            // DataGridViewTextBoxColumn1206
            DataGridViewTextBoxColumn1206.HeaderText = "واحد کل";
            DataGridViewTextBoxColumn1206.Name = "DataGridViewTextBoxColumn1206";
            DataGridViewTextBoxColumn1206.Visible = false;

            // DataGridViewTextBoxColumn1207
            DataGridViewTextBoxColumn1207.HeaderText = "ردیف کالا";
            DataGridViewTextBoxColumn1207.Name = "DataGridViewTextBoxColumn1207";
            DataGridViewTextBoxColumn1207.Visible = false;

            // DataGridViewTextBoxColumn1208
            DataGridViewTextBoxColumn1208.HeaderText = "کد";
            DataGridViewTextBoxColumn1208.Name = "DataGridViewTextBoxColumn1208";

            // DataGridViewTextBoxColumn1209
            DataGridViewTextBoxColumn1209.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            DataGridViewTextBoxColumn1209.HeaderText = "نام";
            DataGridViewTextBoxColumn1209.Name = "DataGridViewTextBoxColumn1209";

            // DataGridViewTextBoxColumn1210
            DataGridViewTextBoxColumn1210.HeaderText = "ردیف انبار";
            DataGridViewTextBoxColumn1210.Name = "DataGridViewTextBoxColumn1210";
            DataGridViewTextBoxColumn1210.Visible = false;

            // DataGridViewTextBoxColumn1211
            DataGridViewTextBoxColumn1211.HeaderText = "انبار";
            DataGridViewTextBoxColumn1211.Name = "DataGridViewTextBoxColumn1211";

            // DataGridViewTextBoxColumn1212
            DataGridViewTextBoxColumn1212.HeaderText = "مقدار";
            DataGridViewTextBoxColumn1212.Name = "DataGridViewTextBoxColumn1212";

            // DataGridViewTextBoxColumn1213
            DataGridViewTextBoxColumn1213.HeaderText = "واحد";
            DataGridViewTextBoxColumn1213.Name = "DataGridViewTextBoxColumn1213";

            // DataGridViewTextBoxColumn1214
            dataGridViewCellStyleTakmilTanzim.Format = "N0";
            DataGridViewTextBoxColumn1214.DefaultCellStyle = dataGridViewCellStyleTakmilTanzim;
            DataGridViewTextBoxColumn1214.HeaderText = "مبلغ";
            DataGridViewTextBoxColumn1214.Name = "DataGridViewTextBoxColumn1214";

            // DataGridViewTextBoxColumn1215
            dataGridViewCellStyleTakmilAvalie.Format = "N0";
            DataGridViewTextBoxColumn1215.DefaultCellStyle = dataGridViewCellStyleTakmilAvalie;
            DataGridViewTextBoxColumn1215.HeaderText = "جمع";
            DataGridViewTextBoxColumn1215.Name = "DataGridViewTextBoxColumn1215";

            // DataGridViewTextBoxColumn1126
            DataGridViewTextBoxColumn1126.HeaderText = "کد";
            DataGridViewTextBoxColumn1126.Name = "DataGridViewTextBoxColumn1126";
            DataGridViewTextBoxColumn1126.ReadOnly = true;
            DataGridViewTextBoxColumn1126.Visible = false;

            // DataGridViewTextBoxColumn1127
            DataGridViewTextBoxColumn1127.HeaderText = "شرح اقلام";
            DataGridViewTextBoxColumn1127.Name = "DataGridViewTextBoxColumn1127";
            DataGridViewTextBoxColumn1127.ReadOnly = true;
            DataGridViewTextBoxColumn1127.Visible = false;

            // DataGridViewTextBoxColumn1128
            DataGridViewTextBoxColumn1128.HeaderText = "تخفیف";
            DataGridViewTextBoxColumn1128.Name = "DataGridViewTextBoxColumn1128";
            DataGridViewTextBoxColumn1128.ReadOnly = true;
            DataGridViewTextBoxColumn1128.Visible = false;

            // DataGridViewTextBoxColumn1129
            DataGridViewTextBoxColumn1129.HeaderText = "سریال کالا";
            DataGridViewTextBoxColumn1129.Name = "DataGridViewTextBoxColumn1129";
            DataGridViewTextBoxColumn1129.ReadOnly = true;
            DataGridViewTextBoxColumn1129.Visible = false;

            // DataGridViewTextBoxColumn1130
            DataGridViewTextBoxColumn1130.HeaderText = "ردیف واحد";
            DataGridViewTextBoxColumn1130.Name = "DataGridViewTextBoxColumn1130";
            DataGridViewTextBoxColumn1130.ReadOnly = true;
            DataGridViewTextBoxColumn1130.Visible = false;

            // DataGridViewTextBoxColumn1131
            DataGridViewTextBoxColumn1131.HeaderText = "واحد کل";
            DataGridViewTextBoxColumn1131.Name = "DataGridViewTextBoxColumn1131";
            DataGridViewTextBoxColumn1131.ReadOnly = true;
            DataGridViewTextBoxColumn1131.Visible = false;

            // DataGridViewTextBoxColumn1132
            DataGridViewTextBoxColumn1132.HeaderText = "ردیف کالا";
            DataGridViewTextBoxColumn1132.Name = "DataGridViewTextBoxColumn1132";
            DataGridViewTextBoxColumn1132.ReadOnly = true;
            DataGridViewTextBoxColumn1132.Visible = false;

            // DataGridViewTextBoxColumn1133
            DataGridViewTextBoxColumn1133.HeaderText = "کد";
            DataGridViewTextBoxColumn1133.Name = "DataGridViewTextBoxColumn1133";
            DataGridViewTextBoxColumn1133.ReadOnly = true;

            // DataGridViewTextBoxColumn1134
            DataGridViewTextBoxColumn1134.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            DataGridViewTextBoxColumn1134.HeaderText = "نام";
            DataGridViewTextBoxColumn1134.Name = "DataGridViewTextBoxColumn1134";
            DataGridViewTextBoxColumn1134.ReadOnly = true;

            // DataGridViewTextBoxColumn1135
            DataGridViewTextBoxColumn1135.HeaderText = "ردیف انبار";
            DataGridViewTextBoxColumn1135.Name = "DataGridViewTextBoxColumn1135";
            DataGridViewTextBoxColumn1135.ReadOnly = true;
            DataGridViewTextBoxColumn1135.Visible = false;

            // DataGridViewTextBoxColumn1136
            DataGridViewTextBoxColumn1136.HeaderText = "انبار";
            DataGridViewTextBoxColumn1136.Name = "DataGridViewTextBoxColumn1136";
            DataGridViewTextBoxColumn1136.ReadOnly = true;

            // DataGridViewTextBoxColumn1137
            DataGridViewTextBoxColumn1137.HeaderText = "مقدار";
            DataGridViewTextBoxColumn1137.Name = "DataGridViewTextBoxColumn1137";
            DataGridViewTextBoxColumn1137.ReadOnly = true;

            // DataGridViewTextBoxColumn1138
            DataGridViewTextBoxColumn1138.HeaderText = "واحد";
            DataGridViewTextBoxColumn1138.Name = "DataGridViewTextBoxColumn1138";
            DataGridViewTextBoxColumn1138.ReadOnly = true;

            // DataGridViewTextBoxColumn1139
            dataGridViewCellStyle6.Format = "N0";
            DataGridViewTextBoxColumn1139.DefaultCellStyle = dataGridViewCellStyle6;
            DataGridViewTextBoxColumn1139.HeaderText = "مبلغ";
            DataGridViewTextBoxColumn1139.Name = "DataGridViewTextBoxColumn1139";
            DataGridViewTextBoxColumn1139.ReadOnly = true;

            // DataGridViewTextBoxColumn1140
            dataGridViewCellStyle7.Format = "N0";
            DataGridViewTextBoxColumn1140.DefaultCellStyle = dataGridViewCellStyle7;
            DataGridViewTextBoxColumn1140.HeaderText = "جمع";
            DataGridViewTextBoxColumn1140.Name = "DataGridViewTextBoxColumn1140";
            DataGridViewTextBoxColumn1140.ReadOnly = true;

            // DataGridViewTextBoxColumn1156
            DataGridViewTextBoxColumn1156.HeaderText = "کد";
            DataGridViewTextBoxColumn1156.Name = "DataGridViewTextBoxColumn1156";
            DataGridViewTextBoxColumn1156.Visible = false;

            // DataGridViewTextBoxColumn1157
            DataGridViewTextBoxColumn1157.HeaderText = "شرح اقلام";
            DataGridViewTextBoxColumn1157.Name = "DataGridViewTextBoxColumn1157";
            DataGridViewTextBoxColumn1157.Visible = false;

            // DataGridViewTextBoxColumn1158
            DataGridViewTextBoxColumn1158.HeaderText = "تخفیف";
            DataGridViewTextBoxColumn1158.Name = "DataGridViewTextBoxColumn1158";
            DataGridViewTextBoxColumn1158.Visible = false;

            // DataGridViewTextBoxColumn1159
            DataGridViewTextBoxColumn1159.HeaderText = "سریال کالا";
            DataGridViewTextBoxColumn1159.Name = "DataGridViewTextBoxColumn1159";
            DataGridViewTextBoxColumn1159.Visible = false;

            // DataGridViewTextBoxColumn1160
            DataGridViewTextBoxColumn1160.HeaderText = "ردیف واحد";
            DataGridViewTextBoxColumn1160.Name = "DataGridViewTextBoxColumn1160";
            DataGridViewTextBoxColumn1160.Visible = false;

            // DataGridViewTextBoxColumn1161
            DataGridViewTextBoxColumn1161.HeaderText = "واحد کل";
            DataGridViewTextBoxColumn1161.Name = "DataGridViewTextBoxColumn1161";
            DataGridViewTextBoxColumn1161.Visible = false;

            // DataGridViewTextBoxColumn1162
            DataGridViewTextBoxColumn1162.HeaderText = "ردیف کالا";
            DataGridViewTextBoxColumn1162.Name = "DataGridViewTextBoxColumn1162";
            DataGridViewTextBoxColumn1162.Visible = false;

            // DataGridViewTextBoxColumn1163
            DataGridViewTextBoxColumn1163.HeaderText = "کد";
            DataGridViewTextBoxColumn1163.Name = "DataGridViewTextBoxColumn1163";

            // DataGridViewTextBoxColumn1164
            DataGridViewTextBoxColumn1164.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            DataGridViewTextBoxColumn1164.HeaderText = "نام";
            DataGridViewTextBoxColumn1164.Name = "DataGridViewTextBoxColumn1164";

            // DataGridViewTextBoxColumn1165
            DataGridViewTextBoxColumn1165.HeaderText = "ردیف انبار";
            DataGridViewTextBoxColumn1165.Name = "DataGridViewTextBoxColumn1165";
            DataGridViewTextBoxColumn1165.Visible = false;

            // DataGridViewTextBoxColumn1166
            DataGridViewTextBoxColumn1166.HeaderText = "انبار";
            DataGridViewTextBoxColumn1166.Name = "DataGridViewTextBoxColumn1166";

            // DataGridViewTextBoxColumn1167
            DataGridViewTextBoxColumn1167.HeaderText = "مقدار";
            DataGridViewTextBoxColumn1167.Name = "DataGridViewTextBoxColumn1167";

            // DataGridViewTextBoxColumn1168
            DataGridViewTextBoxColumn1168.HeaderText = "واحد";
            DataGridViewTextBoxColumn1168.Name = "DataGridViewTextBoxColumn1168";

            // DataGridViewTextBoxColumn1169
            dataGridViewCellStyle12.Format = "N0";
            DataGridViewTextBoxColumn1169.DefaultCellStyle = dataGridViewCellStyle12;
            DataGridViewTextBoxColumn1169.HeaderText = "مبلغ";
            DataGridViewTextBoxColumn1169.Name = "DataGridViewTextBoxColumn1169";

            // DataGridViewTextBoxColumn1170
            dataGridViewCellStyle13.Format = "N0";
            DataGridViewTextBoxColumn1170.DefaultCellStyle = dataGridViewCellStyle13;
            DataGridViewTextBoxColumn1170.HeaderText = "جمع";
            DataGridViewTextBoxColumn1170.Name = "DataGridViewTextBoxColumn1170";

            // DataGridViewTextBoxColumn1141
            DataGridViewTextBoxColumn1141.HeaderText = "کد";
            DataGridViewTextBoxColumn1141.Name = "DataGridViewTextBoxColumn1141";
            DataGridViewTextBoxColumn1141.ReadOnly = true;
            DataGridViewTextBoxColumn1141.Visible = false;

            // DataGridViewTextBoxColumn1142
            DataGridViewTextBoxColumn1142.HeaderText = "شرح اقلام";
            DataGridViewTextBoxColumn1142.Name = "DataGridViewTextBoxColumn1142";
            DataGridViewTextBoxColumn1142.ReadOnly = true;
            DataGridViewTextBoxColumn1142.Visible = false;

            // DataGridViewTextBoxColumn1143
            DataGridViewTextBoxColumn1143.HeaderText = "تخفیف";
            DataGridViewTextBoxColumn1143.Name = "DataGridViewTextBoxColumn1143";
            DataGridViewTextBoxColumn1143.ReadOnly = true;
            DataGridViewTextBoxColumn1143.Visible = false;

            // DataGridViewTextBoxColumn1144
            DataGridViewTextBoxColumn1144.HeaderText = "سریال کالا";
            DataGridViewTextBoxColumn1144.Name = "DataGridViewTextBoxColumn1144";
            DataGridViewTextBoxColumn1144.ReadOnly = true;
            DataGridViewTextBoxColumn1144.Visible = false;

            // DataGridViewTextBoxColumn1145
            DataGridViewTextBoxColumn1145.HeaderText = "ردیف واحد";
            DataGridViewTextBoxColumn1145.Name = "DataGridViewTextBoxColumn1145";
            DataGridViewTextBoxColumn1145.ReadOnly = true;
            DataGridViewTextBoxColumn1145.Visible = false;

            // DataGridViewTextBoxColumn1146
            DataGridViewTextBoxColumn1146.HeaderText = "واحد کل";
            DataGridViewTextBoxColumn1146.Name = "DataGridViewTextBoxColumn1146";
            DataGridViewTextBoxColumn1146.ReadOnly = true;
            DataGridViewTextBoxColumn1146.Visible = false;

            // DataGridViewTextBoxColumn1147
            DataGridViewTextBoxColumn1147.HeaderText = "ردیف کالا";
            DataGridViewTextBoxColumn1147.Name = "DataGridViewTextBoxColumn1147";
            DataGridViewTextBoxColumn1147.ReadOnly = true;
            DataGridViewTextBoxColumn1147.Visible = false;

            // DataGridViewTextBoxColumn1148
            DataGridViewTextBoxColumn1148.HeaderText = "کد";
            DataGridViewTextBoxColumn1148.Name = "DataGridViewTextBoxColumn1148";
            DataGridViewTextBoxColumn1148.ReadOnly = true;

            // DataGridViewTextBoxColumn1149
            DataGridViewTextBoxColumn1149.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            DataGridViewTextBoxColumn1149.HeaderText = "نام";
            DataGridViewTextBoxColumn1149.Name = "DataGridViewTextBoxColumn1149";
            DataGridViewTextBoxColumn1149.ReadOnly = true;

            // DataGridViewTextBoxColumn1150
            DataGridViewTextBoxColumn1150.HeaderText = "ردیف انبار";
            DataGridViewTextBoxColumn1150.Name = "DataGridViewTextBoxColumn1150";
            DataGridViewTextBoxColumn1150.ReadOnly = true;
            DataGridViewTextBoxColumn1150.Visible = false;

            // DataGridViewTextBoxColumn1151
            DataGridViewTextBoxColumn1151.HeaderText = "انبار";
            DataGridViewTextBoxColumn1151.Name = "DataGridViewTextBoxColumn1151";
            DataGridViewTextBoxColumn1151.ReadOnly = true;

            // DataGridViewTextBoxColumn1152
            DataGridViewTextBoxColumn1152.HeaderText = "مقدار";
            DataGridViewTextBoxColumn1152.Name = "DataGridViewTextBoxColumn1152";
            DataGridViewTextBoxColumn1152.ReadOnly = true;

            // DataGridViewTextBoxColumn1153
            DataGridViewTextBoxColumn1153.HeaderText = "واحد";
            DataGridViewTextBoxColumn1153.Name = "DataGridViewTextBoxColumn1153";
            DataGridViewTextBoxColumn1153.ReadOnly = true;

            // DataGridViewTextBoxColumn1154
            dataGridViewCellStyle18.Format = "N0";
            DataGridViewTextBoxColumn1154.DefaultCellStyle = dataGridViewCellStyle18;
            DataGridViewTextBoxColumn1154.HeaderText = "مبلغ";
            DataGridViewTextBoxColumn1154.Name = "DataGridViewTextBoxColumn1154";
            DataGridViewTextBoxColumn1154.ReadOnly = true;

            // DataGridViewTextBoxColumn1155
            dataGridViewCellStyle19.Format = "N0";
            DataGridViewTextBoxColumn1155.DefaultCellStyle = dataGridViewCellStyle19;
            DataGridViewTextBoxColumn1155.HeaderText = "جمع";
            DataGridViewTextBoxColumn1155.Name = "DataGridViewTextBoxColumn1155";
            DataGridViewTextBoxColumn1155.ReadOnly = true;

            // DataGridViewTextBoxColumn1171
            DataGridViewTextBoxColumn1171.HeaderText = "کد";
            DataGridViewTextBoxColumn1171.Name = "DataGridViewTextBoxColumn1171";
            DataGridViewTextBoxColumn1171.Visible = false;

            // DataGridViewTextBoxColumn1172
            DataGridViewTextBoxColumn1172.HeaderText = "شرح اقلام";
            DataGridViewTextBoxColumn1172.Name = "DataGridViewTextBoxColumn1172";
            DataGridViewTextBoxColumn1172.Visible = false;

            // DataGridViewTextBoxColumn1173
            DataGridViewTextBoxColumn1173.HeaderText = "تخفیف";
            DataGridViewTextBoxColumn1173.Name = "DataGridViewTextBoxColumn1173";
            DataGridViewTextBoxColumn1173.Visible = false;

            // DataGridViewTextBoxColumn1174
            DataGridViewTextBoxColumn1174.HeaderText = "سریال کالا";
            DataGridViewTextBoxColumn1174.Name = "DataGridViewTextBoxColumn1174";
            DataGridViewTextBoxColumn1174.Visible = false;

            // DataGridViewTextBoxColumn1175
            DataGridViewTextBoxColumn1175.HeaderText = "ردیف واحد";
            DataGridViewTextBoxColumn1175.Name = "DataGridViewTextBoxColumn1175";
            DataGridViewTextBoxColumn1175.Visible = false;

            // DataGridViewTextBoxColumn1176
            DataGridViewTextBoxColumn1176.HeaderText = "واحد کل";
            DataGridViewTextBoxColumn1176.Name = "DataGridViewTextBoxColumn1176";
            DataGridViewTextBoxColumn1176.Visible = false;

            // DataGridViewTextBoxColumn1177
            DataGridViewTextBoxColumn1177.HeaderText = "ردیف کالا";
            DataGridViewTextBoxColumn1177.Name = "DataGridViewTextBoxColumn1177";
            DataGridViewTextBoxColumn1177.Visible = false;

            // DataGridViewTextBoxColumn1178
            DataGridViewTextBoxColumn1178.HeaderText = "کد";
            DataGridViewTextBoxColumn1178.Name = "DataGridViewTextBoxColumn1178";

            // DataGridViewTextBoxColumn1179
            DataGridViewTextBoxColumn1179.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            DataGridViewTextBoxColumn1179.HeaderText = "نام";
            DataGridViewTextBoxColumn1179.Name = "DataGridViewTextBoxColumn1179";

            // DataGridViewTextBoxColumn1180
            DataGridViewTextBoxColumn1180.HeaderText = "ردیف انبار";
            DataGridViewTextBoxColumn1180.Name = "DataGridViewTextBoxColumn1180";
            DataGridViewTextBoxColumn1180.Visible = false;

            // DataGridViewTextBoxColumn1181
            DataGridViewTextBoxColumn1181.HeaderText = "انبار";
            DataGridViewTextBoxColumn1181.Name = "DataGridViewTextBoxColumn1181";

            // DataGridViewTextBoxColumn1182
            DataGridViewTextBoxColumn1182.HeaderText = "مقدار";
            DataGridViewTextBoxColumn1182.Name = "DataGridViewTextBoxColumn1182";

            // DataGridViewTextBoxColumn1183
            DataGridViewTextBoxColumn1183.HeaderText = "واحد";
            DataGridViewTextBoxColumn1183.Name = "DataGridViewTextBoxColumn1183";

            // DataGridViewTextBoxColumn1184
            dataGridViewCellStyle24.Format = "N0";
            DataGridViewTextBoxColumn1184.DefaultCellStyle = dataGridViewCellStyle24;
            DataGridViewTextBoxColumn1184.HeaderText = "مبلغ";
            DataGridViewTextBoxColumn1184.Name = "DataGridViewTextBoxColumn1184";

            // DataGridViewTextBoxColumn1185
            dataGridViewCellStyle25.Format = "N0";
            DataGridViewTextBoxColumn1185.DefaultCellStyle = dataGridViewCellStyle25;
            DataGridViewTextBoxColumn1185.HeaderText = "جمع";
            DataGridViewTextBoxColumn1185.Name = "DataGridViewTextBoxColumn1185";

            // DataGridViewTextBoxColumn1051
            DataGridViewTextBoxColumn1051.HeaderText = "کد";
            DataGridViewTextBoxColumn1051.Name = "DataGridViewTextBoxColumn1051";
            DataGridViewTextBoxColumn1051.Visible = false;

            // DataGridViewTextBoxColumn1052
            DataGridViewTextBoxColumn1052.HeaderText = "شرح اقلام";
            DataGridViewTextBoxColumn1052.Name = "DataGridViewTextBoxColumn1052";
            DataGridViewTextBoxColumn1052.Visible = false;

            // DataGridViewTextBoxColumn1053
            DataGridViewTextBoxColumn1053.HeaderText = "تخفیف";
            DataGridViewTextBoxColumn1053.Name = "DataGridViewTextBoxColumn1053";
            DataGridViewTextBoxColumn1053.Visible = false;

            // DataGridViewTextBoxColumn1054
            DataGridViewTextBoxColumn1054.HeaderText = "سریال کالا";
            DataGridViewTextBoxColumn1054.Name = "DataGridViewTextBoxColumn1054";
            DataGridViewTextBoxColumn1054.Visible = false;

            // DataGridViewTextBoxColumn1055
            DataGridViewTextBoxColumn1055.HeaderText = "ردیف واحد";
            DataGridViewTextBoxColumn1055.Name = "DataGridViewTextBoxColumn1055";
            DataGridViewTextBoxColumn1055.Visible = false;

            // DataGridViewTextBoxColumn1056
            DataGridViewTextBoxColumn1056.HeaderText = "واحد کل";
            DataGridViewTextBoxColumn1056.Name = "DataGridViewTextBoxColumn1056";
            DataGridViewTextBoxColumn1056.Visible = false;

            // DataGridViewTextBoxColumn1057
            DataGridViewTextBoxColumn1057.HeaderText = "ردیف کالا";
            DataGridViewTextBoxColumn1057.Name = "DataGridViewTextBoxColumn1057";
            DataGridViewTextBoxColumn1057.Visible = false;

            // DataGridViewTextBoxColumn1058
            DataGridViewTextBoxColumn1058.HeaderText = "کد";
            DataGridViewTextBoxColumn1058.Name = "DataGridViewTextBoxColumn1058";

            // DataGridViewTextBoxColumn1059
            DataGridViewTextBoxColumn1059.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            DataGridViewTextBoxColumn1059.HeaderText = "نام";
            DataGridViewTextBoxColumn1059.Name = "DataGridViewTextBoxColumn1059";

            // DataGridViewTextBoxColumn1060
            DataGridViewTextBoxColumn1060.HeaderText = "ردیف انبار";
            DataGridViewTextBoxColumn1060.Name = "DataGridViewTextBoxColumn1060";
            DataGridViewTextBoxColumn1060.Visible = false;

            // DataGridViewTextBoxColumn1061
            DataGridViewTextBoxColumn1061.HeaderText = "انبار";
            DataGridViewTextBoxColumn1061.Name = "DataGridViewTextBoxColumn1061";

            // DataGridViewTextBoxColumn1062
            DataGridViewTextBoxColumn1062.HeaderText = "مقدار";
            DataGridViewTextBoxColumn1062.Name = "DataGridViewTextBoxColumn1062";

            // DataGridViewTextBoxColumn1063
            DataGridViewTextBoxColumn1063.HeaderText = "واحد";
            DataGridViewTextBoxColumn1063.Name = "DataGridViewTextBoxColumn1063";

            // DataGridViewTextBoxColumn1064
            dataGridViewCellStyleChekTanzim.Format = "N0";
            DataGridViewTextBoxColumn1064.DefaultCellStyle = dataGridViewCellStyleChekTanzim;
            DataGridViewTextBoxColumn1064.HeaderText = "مبلغ";
            DataGridViewTextBoxColumn1064.Name = "DataGridViewTextBoxColumn1064";

            // DataGridViewTextBoxColumn1065
            dataGridViewCellStyleChekAvalie.Format = "N0";
            DataGridViewTextBoxColumn1065.DefaultCellStyle = dataGridViewCellStyleChekAvalie;
            DataGridViewTextBoxColumn1065.HeaderText = "جمع";
            DataGridViewTextBoxColumn1065.Name = "DataGridViewTextBoxColumn1065";

            // DataGridViewTextBoxColumn1066
            DataGridViewTextBoxColumn1066.HeaderText = "کد";
            DataGridViewTextBoxColumn1066.Name = "DataGridViewTextBoxColumn1066";
            DataGridViewTextBoxColumn1066.Visible = false;

            // DataGridViewTextBoxColumn1067
            DataGridViewTextBoxColumn1067.HeaderText = "شرح اقلام";
            DataGridViewTextBoxColumn1067.Name = "DataGridViewTextBoxColumn1067";
            DataGridViewTextBoxColumn1067.Visible = false;

            // DataGridViewTextBoxColumn1068
            DataGridViewTextBoxColumn1068.HeaderText = "تخفیف";
            DataGridViewTextBoxColumn1068.Name = "DataGridViewTextBoxColumn1068";
            DataGridViewTextBoxColumn1068.Visible = false;

            // DataGridViewTextBoxColumn1069
            DataGridViewTextBoxColumn1069.HeaderText = "سریال کالا";
            DataGridViewTextBoxColumn1069.Name = "DataGridViewTextBoxColumn1069";
            DataGridViewTextBoxColumn1069.Visible = false;

            // DataGridViewTextBoxColumn1070
            DataGridViewTextBoxColumn1070.HeaderText = "ردیف واحد";
            DataGridViewTextBoxColumn1070.Name = "DataGridViewTextBoxColumn1070";
            DataGridViewTextBoxColumn1070.Visible = false;

            // DataGridViewTextBoxColumn1071
            DataGridViewTextBoxColumn1071.HeaderText = "واحد کل";
            DataGridViewTextBoxColumn1071.Name = "DataGridViewTextBoxColumn1071";
            DataGridViewTextBoxColumn1071.Visible = false;

            // DataGridViewTextBoxColumn1072
            DataGridViewTextBoxColumn1072.HeaderText = "ردیف کالا";
            DataGridViewTextBoxColumn1072.Name = "DataGridViewTextBoxColumn1072";
            DataGridViewTextBoxColumn1072.Visible = false;

            // DataGridViewTextBoxColumn1073
            DataGridViewTextBoxColumn1073.HeaderText = "کد";
            DataGridViewTextBoxColumn1073.Name = "DataGridViewTextBoxColumn1073";

            // DataGridViewTextBoxColumn1074
            DataGridViewTextBoxColumn1074.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            DataGridViewTextBoxColumn1074.HeaderText = "نام";
            DataGridViewTextBoxColumn1074.Name = "DataGridViewTextBoxColumn1074";

            // DataGridViewTextBoxColumn1075
            DataGridViewTextBoxColumn1075.HeaderText = "ردیف انبار";
            DataGridViewTextBoxColumn1075.Name = "DataGridViewTextBoxColumn1075";
            DataGridViewTextBoxColumn1075.Visible = false;

            // DataGridViewTextBoxColumn1076
            DataGridViewTextBoxColumn1076.HeaderText = "انبار";
            DataGridViewTextBoxColumn1076.Name = "DataGridViewTextBoxColumn1076";

            // DataGridViewTextBoxColumn1077
            DataGridViewTextBoxColumn1077.HeaderText = "مقدار";
            DataGridViewTextBoxColumn1077.Name = "DataGridViewTextBoxColumn1077";

            // DataGridViewTextBoxColumn1078
            DataGridViewTextBoxColumn1078.HeaderText = "واحد";
            DataGridViewTextBoxColumn1078.Name = "DataGridViewTextBoxColumn1078";

            // DataGridViewTextBoxColumn1079
            dataGridViewCellStyleKartXarjTanzim.Format = "N0";
            DataGridViewTextBoxColumn1079.DefaultCellStyle = dataGridViewCellStyleKartXarjTanzim;
            DataGridViewTextBoxColumn1079.HeaderText = "مبلغ";
            DataGridViewTextBoxColumn1079.Name = "DataGridViewTextBoxColumn1079";

            // DataGridViewTextBoxColumn1080
            dataGridViewCellStyleKartXarjAvalie.Format = "N0";
            DataGridViewTextBoxColumn1080.DefaultCellStyle = dataGridViewCellStyleKartXarjAvalie;
            DataGridViewTextBoxColumn1080.HeaderText = "جمع";
            DataGridViewTextBoxColumn1080.Name = "DataGridViewTextBoxColumn1080";

            // DataGridViewTextBoxColumn976
            DataGridViewTextBoxColumn976.HeaderText = "کد";
            DataGridViewTextBoxColumn976.Name = "DataGridViewTextBoxColumn976";
            DataGridViewTextBoxColumn976.ReadOnly = true;
            DataGridViewTextBoxColumn976.Visible = false;

            // DataGridViewTextBoxColumn977
            DataGridViewTextBoxColumn977.HeaderText = "شرح اقلام";
            DataGridViewTextBoxColumn977.Name = "DataGridViewTextBoxColumn977";
            DataGridViewTextBoxColumn977.ReadOnly = true;
            DataGridViewTextBoxColumn977.Visible = false;

            // DataGridViewTextBoxColumn978
            DataGridViewTextBoxColumn978.HeaderText = "تخفیف";
            DataGridViewTextBoxColumn978.Name = "DataGridViewTextBoxColumn978";
            DataGridViewTextBoxColumn978.ReadOnly = true;
            DataGridViewTextBoxColumn978.Visible = false;

            // DataGridViewTextBoxColumn979
            DataGridViewTextBoxColumn979.HeaderText = "سریال کالا";
            DataGridViewTextBoxColumn979.Name = "DataGridViewTextBoxColumn979";
            DataGridViewTextBoxColumn979.ReadOnly = true;
            DataGridViewTextBoxColumn979.Visible = false;

            // DataGridViewTextBoxColumn980
            DataGridViewTextBoxColumn980.HeaderText = "ردیف واحد";
            DataGridViewTextBoxColumn980.Name = "DataGridViewTextBoxColumn980";
            DataGridViewTextBoxColumn980.ReadOnly = true;
            DataGridViewTextBoxColumn980.Visible = false;

            // DataGridViewTextBoxColumn981
            DataGridViewTextBoxColumn981.HeaderText = "واحد کل";
            DataGridViewTextBoxColumn981.Name = "DataGridViewTextBoxColumn981";
            DataGridViewTextBoxColumn981.ReadOnly = true;
            DataGridViewTextBoxColumn981.Visible = false;

            // DataGridViewTextBoxColumn982
            DataGridViewTextBoxColumn982.HeaderText = "ردیف کالا";
            DataGridViewTextBoxColumn982.Name = "DataGridViewTextBoxColumn982";
            DataGridViewTextBoxColumn982.ReadOnly = true;
            DataGridViewTextBoxColumn982.Visible = false;

            // DataGridViewTextBoxColumn983
            DataGridViewTextBoxColumn983.HeaderText = "کد";
            DataGridViewTextBoxColumn983.Name = "DataGridViewTextBoxColumn983";
            DataGridViewTextBoxColumn983.ReadOnly = true;

            // DataGridViewTextBoxColumn984
            DataGridViewTextBoxColumn984.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            DataGridViewTextBoxColumn984.HeaderText = "نام";
            DataGridViewTextBoxColumn984.Name = "DataGridViewTextBoxColumn984";
            DataGridViewTextBoxColumn984.ReadOnly = true;

            // DataGridViewTextBoxColumn985
            DataGridViewTextBoxColumn985.HeaderText = "ردیف انبار";
            DataGridViewTextBoxColumn985.Name = "DataGridViewTextBoxColumn985";
            DataGridViewTextBoxColumn985.ReadOnly = true;
            DataGridViewTextBoxColumn985.Visible = false;

            // DataGridViewTextBoxColumn986
            DataGridViewTextBoxColumn986.HeaderText = "انبار";
            DataGridViewTextBoxColumn986.Name = "DataGridViewTextBoxColumn986";
            DataGridViewTextBoxColumn986.ReadOnly = true;

            // DataGridViewTextBoxColumn987
            DataGridViewTextBoxColumn987.HeaderText = "مقدار";
            DataGridViewTextBoxColumn987.Name = "DataGridViewTextBoxColumn987";
            DataGridViewTextBoxColumn987.ReadOnly = true;

            // DataGridViewTextBoxColumn988
            DataGridViewTextBoxColumn988.HeaderText = "واحد";
            DataGridViewTextBoxColumn988.Name = "DataGridViewTextBoxColumn988";
            DataGridViewTextBoxColumn988.ReadOnly = true;

            // DataGridViewTextBoxColumn989
            dataGridViewCellStyle30.Format = "N0";
            DataGridViewTextBoxColumn989.DefaultCellStyle = dataGridViewCellStyle30;
            DataGridViewTextBoxColumn989.HeaderText = "مبلغ";
            DataGridViewTextBoxColumn989.Name = "DataGridViewTextBoxColumn989";
            DataGridViewTextBoxColumn989.ReadOnly = true;

            // DataGridViewTextBoxColumn990
            dataGridViewCellStyle31.Format = "N0";
            DataGridViewTextBoxColumn990.DefaultCellStyle = dataGridViewCellStyle31;
            DataGridViewTextBoxColumn990.HeaderText = "جمع";
            DataGridViewTextBoxColumn990.Name = "DataGridViewTextBoxColumn990";
            DataGridViewTextBoxColumn990.ReadOnly = true;

            // DataGridViewTextBoxColumn1006
            DataGridViewTextBoxColumn1006.HeaderText = "کد";
            DataGridViewTextBoxColumn1006.Name = "DataGridViewTextBoxColumn1006";
            DataGridViewTextBoxColumn1006.Visible = false;

            // DataGridViewTextBoxColumn1007
            DataGridViewTextBoxColumn1007.HeaderText = "شرح اقلام";
            DataGridViewTextBoxColumn1007.Name = "DataGridViewTextBoxColumn1007";
            DataGridViewTextBoxColumn1007.Visible = false;

            // DataGridViewTextBoxColumn1008
            DataGridViewTextBoxColumn1008.HeaderText = "تخفیف";
            DataGridViewTextBoxColumn1008.Name = "DataGridViewTextBoxColumn1008";
            DataGridViewTextBoxColumn1008.Visible = false;

            // DataGridViewTextBoxColumn1009
            DataGridViewTextBoxColumn1009.HeaderText = "سریال کالا";
            DataGridViewTextBoxColumn1009.Name = "DataGridViewTextBoxColumn1009";
            DataGridViewTextBoxColumn1009.Visible = false;

            // DataGridViewTextBoxColumn1010
            DataGridViewTextBoxColumn1010.HeaderText = "ردیف واحد";
            DataGridViewTextBoxColumn1010.Name = "DataGridViewTextBoxColumn1010";
            DataGridViewTextBoxColumn1010.Visible = false;

            // DataGridViewTextBoxColumn1011
            DataGridViewTextBoxColumn1011.HeaderText = "واحد کل";
            DataGridViewTextBoxColumn1011.Name = "DataGridViewTextBoxColumn1011";
            DataGridViewTextBoxColumn1011.Visible = false;

            // DataGridViewTextBoxColumn1012
            DataGridViewTextBoxColumn1012.HeaderText = "ردیف کالا";
            DataGridViewTextBoxColumn1012.Name = "DataGridViewTextBoxColumn1012";
            DataGridViewTextBoxColumn1012.Visible = false;

            // DataGridViewTextBoxColumn1013
            DataGridViewTextBoxColumn1013.HeaderText = "کد";
            DataGridViewTextBoxColumn1013.Name = "DataGridViewTextBoxColumn1013";

            // DataGridViewTextBoxColumn1014
            DataGridViewTextBoxColumn1014.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            DataGridViewTextBoxColumn1014.HeaderText = "نام";
            DataGridViewTextBoxColumn1014.Name = "DataGridViewTextBoxColumn1014";

            // DataGridViewTextBoxColumn1015
            DataGridViewTextBoxColumn1015.HeaderText = "ردیف انبار";
            DataGridViewTextBoxColumn1015.Name = "DataGridViewTextBoxColumn1015";
            DataGridViewTextBoxColumn1015.Visible = false;

            // DataGridViewTextBoxColumn1016
            DataGridViewTextBoxColumn1016.HeaderText = "انبار";
            DataGridViewTextBoxColumn1016.Name = "DataGridViewTextBoxColumn1016";

            // DataGridViewTextBoxColumn1017
            DataGridViewTextBoxColumn1017.HeaderText = "مقدار";
            DataGridViewTextBoxColumn1017.Name = "DataGridViewTextBoxColumn1017";

            // DataGridViewTextBoxColumn1018
            DataGridViewTextBoxColumn1018.HeaderText = "واحد";
            DataGridViewTextBoxColumn1018.Name = "DataGridViewTextBoxColumn1018";

            // DataGridViewTextBoxColumn1019
            dataGridViewCellStyleGorohTafsiliTanzim.Format = "N0";
            DataGridViewTextBoxColumn1019.DefaultCellStyle = dataGridViewCellStyleGorohTafsiliTanzim;
            DataGridViewTextBoxColumn1019.HeaderText = "مبلغ";
            DataGridViewTextBoxColumn1019.Name = "DataGridViewTextBoxColumn1019";

            // DataGridViewTextBoxColumn1020
            dataGridViewCellStyleGorohTafsiliAvalie.Format = "N0";
            DataGridViewTextBoxColumn1020.DefaultCellStyle = dataGridViewCellStyleGorohTafsiliAvalie;
            DataGridViewTextBoxColumn1020.HeaderText = "جمع";
            DataGridViewTextBoxColumn1020.Name = "DataGridViewTextBoxColumn1020";

            // DataGridViewTextBoxColumn991
            DataGridViewTextBoxColumn991.HeaderText = "کد";
            DataGridViewTextBoxColumn991.Name = "DataGridViewTextBoxColumn991";
            DataGridViewTextBoxColumn991.ReadOnly = true;
            DataGridViewTextBoxColumn991.Visible = false;

            // DataGridViewTextBoxColumn992
            DataGridViewTextBoxColumn992.HeaderText = "شرح اقلام";
            DataGridViewTextBoxColumn992.Name = "DataGridViewTextBoxColumn992";
            DataGridViewTextBoxColumn992.ReadOnly = true;
            DataGridViewTextBoxColumn992.Visible = false;

            // DataGridViewTextBoxColumn993
            DataGridViewTextBoxColumn993.HeaderText = "تخفیف";
            DataGridViewTextBoxColumn993.Name = "DataGridViewTextBoxColumn993";
            DataGridViewTextBoxColumn993.ReadOnly = true;
            DataGridViewTextBoxColumn993.Visible = false;

            // DataGridViewTextBoxColumn994
            DataGridViewTextBoxColumn994.HeaderText = "سریال کالا";
            DataGridViewTextBoxColumn994.Name = "DataGridViewTextBoxColumn994";
            DataGridViewTextBoxColumn994.ReadOnly = true;
            DataGridViewTextBoxColumn994.Visible = false;

            // DataGridViewTextBoxColumn995
            DataGridViewTextBoxColumn995.HeaderText = "ردیف واحد";
            DataGridViewTextBoxColumn995.Name = "DataGridViewTextBoxColumn995";
            DataGridViewTextBoxColumn995.ReadOnly = true;
            DataGridViewTextBoxColumn995.Visible = false;

            // DataGridViewTextBoxColumn996
            DataGridViewTextBoxColumn996.HeaderText = "واحد کل";
            DataGridViewTextBoxColumn996.Name = "DataGridViewTextBoxColumn996";
            DataGridViewTextBoxColumn996.ReadOnly = true;
            DataGridViewTextBoxColumn996.Visible = false;

            // DataGridViewTextBoxColumn997
            DataGridViewTextBoxColumn997.HeaderText = "ردیف کالا";
            DataGridViewTextBoxColumn997.Name = "DataGridViewTextBoxColumn997";
            DataGridViewTextBoxColumn997.ReadOnly = true;
            DataGridViewTextBoxColumn997.Visible = false;

            // DataGridViewTextBoxColumn998
            DataGridViewTextBoxColumn998.HeaderText = "کد";
            DataGridViewTextBoxColumn998.Name = "DataGridViewTextBoxColumn998";
            DataGridViewTextBoxColumn998.ReadOnly = true;

            // DataGridViewTextBoxColumn999
            DataGridViewTextBoxColumn999.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            DataGridViewTextBoxColumn999.HeaderText = "نام";
            DataGridViewTextBoxColumn999.Name = "DataGridViewTextBoxColumn999";
            DataGridViewTextBoxColumn999.ReadOnly = true;

            // DataGridViewTextBoxColumn1000
            DataGridViewTextBoxColumn1000.HeaderText = "ردیف انبار";
            DataGridViewTextBoxColumn1000.Name = "DataGridViewTextBoxColumn1000";
            DataGridViewTextBoxColumn1000.ReadOnly = true;
            DataGridViewTextBoxColumn1000.Visible = false;

            // DataGridViewTextBoxColumn1001
            DataGridViewTextBoxColumn1001.HeaderText = "انبار";
            DataGridViewTextBoxColumn1001.Name = "DataGridViewTextBoxColumn1001";
            DataGridViewTextBoxColumn1001.ReadOnly = true;

            // DataGridViewTextBoxColumn1002
            DataGridViewTextBoxColumn1002.HeaderText = "مقدار";
            DataGridViewTextBoxColumn1002.Name = "DataGridViewTextBoxColumn1002";
            DataGridViewTextBoxColumn1002.ReadOnly = true;

            // DataGridViewTextBoxColumn1003
            DataGridViewTextBoxColumn1003.HeaderText = "واحد";
            DataGridViewTextBoxColumn1003.Name = "DataGridViewTextBoxColumn1003";
            DataGridViewTextBoxColumn1003.ReadOnly = true;

            // DataGridViewTextBoxColumn1004
            dataGridViewCellStyleGorohTafsiliNaghdi.Format = "N0";
            DataGridViewTextBoxColumn1004.DefaultCellStyle = dataGridViewCellStyleGorohTafsiliNaghdi;
            DataGridViewTextBoxColumn1004.HeaderText = "مبلغ";
            DataGridViewTextBoxColumn1004.Name = "DataGridViewTextBoxColumn1004";
            DataGridViewTextBoxColumn1004.ReadOnly = true;

            // DataGridViewTextBoxColumn1005
            dataGridViewCellStyleGorohTafsiliJam.Format = "N0";
            DataGridViewTextBoxColumn1005.DefaultCellStyle = dataGridViewCellStyleGorohTafsiliJam;
            DataGridViewTextBoxColumn1005.HeaderText = "جمع";
            DataGridViewTextBoxColumn1005.Name = "DataGridViewTextBoxColumn1005";
            DataGridViewTextBoxColumn1005.ReadOnly = true;

            // DataGridViewTextBoxColumn1021
            DataGridViewTextBoxColumn1021.HeaderText = "کد";
            DataGridViewTextBoxColumn1021.Name = "DataGridViewTextBoxColumn1021";
            DataGridViewTextBoxColumn1021.Visible = false;

            // DataGridViewTextBoxColumn1022
            DataGridViewTextBoxColumn1022.HeaderText = "شرح اقلام";
            DataGridViewTextBoxColumn1022.Name = "DataGridViewTextBoxColumn1022";
            DataGridViewTextBoxColumn1022.Visible = false;

            // DataGridViewTextBoxColumn1023
            DataGridViewTextBoxColumn1023.HeaderText = "تخفیف";
            DataGridViewTextBoxColumn1023.Name = "DataGridViewTextBoxColumn1023";
            DataGridViewTextBoxColumn1023.Visible = false;

            // DataGridViewTextBoxColumn1024
            DataGridViewTextBoxColumn1024.HeaderText = "سریال کالا";
            DataGridViewTextBoxColumn1024.Name = "DataGridViewTextBoxColumn1024";
            DataGridViewTextBoxColumn1024.Visible = false;

            // DataGridViewTextBoxColumn1025
            DataGridViewTextBoxColumn1025.HeaderText = "ردیف واحد";
            DataGridViewTextBoxColumn1025.Name = "DataGridViewTextBoxColumn1025";
            DataGridViewTextBoxColumn1025.Visible = false;

            // DataGridViewTextBoxColumn1026
            DataGridViewTextBoxColumn1026.HeaderText = "واحد کل";
            DataGridViewTextBoxColumn1026.Name = "DataGridViewTextBoxColumn1026";
            DataGridViewTextBoxColumn1026.Visible = false;

            // DataGridViewTextBoxColumn1027
            DataGridViewTextBoxColumn1027.HeaderText = "ردیف کالا";
            DataGridViewTextBoxColumn1027.Name = "DataGridViewTextBoxColumn1027";
            DataGridViewTextBoxColumn1027.Visible = false;

            // DataGridViewTextBoxColumn1028
            DataGridViewTextBoxColumn1028.HeaderText = "کد";
            DataGridViewTextBoxColumn1028.Name = "DataGridViewTextBoxColumn1028";

            // DataGridViewTextBoxColumn1029
            DataGridViewTextBoxColumn1029.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            DataGridViewTextBoxColumn1029.HeaderText = "نام";
            DataGridViewTextBoxColumn1029.Name = "DataGridViewTextBoxColumn1029";

            // DataGridViewTextBoxColumn1030
            DataGridViewTextBoxColumn1030.HeaderText = "ردیف انبار";
            DataGridViewTextBoxColumn1030.Name = "DataGridViewTextBoxColumn1030";
            DataGridViewTextBoxColumn1030.Visible = false;

            // DataGridViewTextBoxColumn1031
            DataGridViewTextBoxColumn1031.HeaderText = "انبار";
            DataGridViewTextBoxColumn1031.Name = "DataGridViewTextBoxColumn1031";

            // DataGridViewTextBoxColumn1032
            DataGridViewTextBoxColumn1032.HeaderText = "مقدار";
            DataGridViewTextBoxColumn1032.Name = "DataGridViewTextBoxColumn1032";

            // DataGridViewTextBoxColumn1033
            DataGridViewTextBoxColumn1033.HeaderText = "واحد";
            DataGridViewTextBoxColumn1033.Name = "DataGridViewTextBoxColumn1033";

            // DataGridViewTextBoxColumn1034
            dataGridViewCellStyleBargashtTanzim.Format = "N0";
            DataGridViewTextBoxColumn1034.DefaultCellStyle = dataGridViewCellStyleBargashtTanzim;
            DataGridViewTextBoxColumn1034.HeaderText = "مبلغ";
            DataGridViewTextBoxColumn1034.Name = "DataGridViewTextBoxColumn1034";

            // DataGridViewTextBoxColumn1035
            dataGridViewCellStyleBargashtAvalie.Format = "N0";
            DataGridViewTextBoxColumn1035.DefaultCellStyle = dataGridViewCellStyleBargashtAvalie;
            DataGridViewTextBoxColumn1035.HeaderText = "جمع";
            DataGridViewTextBoxColumn1035.Name = "DataGridViewTextBoxColumn1035";

            // DataGridViewTextBoxColumn916
            DataGridViewTextBoxColumn916.HeaderText = "کد";
            DataGridViewTextBoxColumn916.Name = "DataGridViewTextBoxColumn916";
            DataGridViewTextBoxColumn916.Visible = false;

            // DataGridViewTextBoxColumn917
            DataGridViewTextBoxColumn917.HeaderText = "شرح اقلام";
            DataGridViewTextBoxColumn917.Name = "DataGridViewTextBoxColumn917";
            DataGridViewTextBoxColumn917.Visible = false;

            // DataGridViewTextBoxColumn918
            DataGridViewTextBoxColumn918.HeaderText = "تخفیف";
            DataGridViewTextBoxColumn918.Name = "DataGridViewTextBoxColumn918";
            DataGridViewTextBoxColumn918.Visible = false;

            // DataGridViewTextBoxColumn919
            DataGridViewTextBoxColumn919.HeaderText = "سریال کالا";
            DataGridViewTextBoxColumn919.Name = "DataGridViewTextBoxColumn919";
            DataGridViewTextBoxColumn919.Visible = false;

            // DataGridViewTextBoxColumn920
            DataGridViewTextBoxColumn920.HeaderText = "ردیف واحد";
            DataGridViewTextBoxColumn920.Name = "DataGridViewTextBoxColumn920";
            DataGridViewTextBoxColumn920.Visible = false;

            // DataGridViewTextBoxColumn921
            DataGridViewTextBoxColumn921.HeaderText = "واحد کل";
            DataGridViewTextBoxColumn921.Name = "DataGridViewTextBoxColumn921";
            DataGridViewTextBoxColumn921.Visible = false;

            // DataGridViewTextBoxColumn922
            DataGridViewTextBoxColumn922.HeaderText = "ردیف کالا";
            DataGridViewTextBoxColumn922.Name = "DataGridViewTextBoxColumn922";
            DataGridViewTextBoxColumn922.Visible = false;

            // DataGridViewTextBoxColumn923
            DataGridViewTextBoxColumn923.HeaderText = "کد";
            DataGridViewTextBoxColumn923.Name = "DataGridViewTextBoxColumn923";

            // DataGridViewTextBoxColumn924
            DataGridViewTextBoxColumn924.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            DataGridViewTextBoxColumn924.HeaderText = "نام";
            DataGridViewTextBoxColumn924.Name = "DataGridViewTextBoxColumn924";

            // DataGridViewTextBoxColumn925
            DataGridViewTextBoxColumn925.HeaderText = "ردیف انبار";
            DataGridViewTextBoxColumn925.Name = "DataGridViewTextBoxColumn925";
            DataGridViewTextBoxColumn925.Visible = false;

            // DataGridViewTextBoxColumn926
            DataGridViewTextBoxColumn926.HeaderText = "انبار";
            DataGridViewTextBoxColumn926.Name = "DataGridViewTextBoxColumn926";

            // DataGridViewTextBoxColumn927
            DataGridViewTextBoxColumn927.HeaderText = "مقدار";
            DataGridViewTextBoxColumn927.Name = "DataGridViewTextBoxColumn927";

            // DataGridViewTextBoxColumn928
            DataGridViewTextBoxColumn928.HeaderText = "واحد";
            DataGridViewTextBoxColumn928.Name = "DataGridViewTextBoxColumn928";

            // DataGridViewTextBoxColumn929
            dataGridViewCellStyleBargashtNaghdi.Format = "N0";
            DataGridViewTextBoxColumn929.DefaultCellStyle = dataGridViewCellStyleBargashtNaghdi;
            DataGridViewTextBoxColumn929.HeaderText = "مبلغ";
            DataGridViewTextBoxColumn929.Name = "DataGridViewTextBoxColumn929";

            // DataGridViewTextBoxColumn930
            dataGridViewCellStyleBargashtJam.Format = "N0";
            DataGridViewTextBoxColumn930.DefaultCellStyle = dataGridViewCellStyleBargashtJam;
            DataGridViewTextBoxColumn930.HeaderText = "جمع";
            DataGridViewTextBoxColumn930.Name = "DataGridViewTextBoxColumn930";

            // DataGridViewTextBoxColumn931
            DataGridViewTextBoxColumn931.HeaderText = "کد";
            DataGridViewTextBoxColumn931.Name = "DataGridViewTextBoxColumn931";
            DataGridViewTextBoxColumn931.Visible = false;

            // DataGridViewTextBoxColumn932
            DataGridViewTextBoxColumn932.HeaderText = "شرح اقلام";
            DataGridViewTextBoxColumn932.Name = "DataGridViewTextBoxColumn932";
            DataGridViewTextBoxColumn932.Visible = false;

            // DataGridViewTextBoxColumn933
            DataGridViewTextBoxColumn933.HeaderText = "تخفیف";
            DataGridViewTextBoxColumn933.Name = "DataGridViewTextBoxColumn933";
            DataGridViewTextBoxColumn933.Visible = false;

            // DataGridViewTextBoxColumn934
            DataGridViewTextBoxColumn934.HeaderText = "سریال کالا";
            DataGridViewTextBoxColumn934.Name = "DataGridViewTextBoxColumn934";
            DataGridViewTextBoxColumn934.Visible = false;

            // DataGridViewTextBoxColumn935
            DataGridViewTextBoxColumn935.HeaderText = "ردیف واحد";
            DataGridViewTextBoxColumn935.Name = "DataGridViewTextBoxColumn935";
            DataGridViewTextBoxColumn935.Visible = false;

            // DataGridViewTextBoxColumn936
            DataGridViewTextBoxColumn936.HeaderText = "واحد کل";
            DataGridViewTextBoxColumn936.Name = "DataGridViewTextBoxColumn936";
            DataGridViewTextBoxColumn936.Visible = false;

            // DataGridViewTextBoxColumn937
            DataGridViewTextBoxColumn937.HeaderText = "ردیف کالا";
            DataGridViewTextBoxColumn937.Name = "DataGridViewTextBoxColumn937";
            DataGridViewTextBoxColumn937.Visible = false;

            // DataGridViewTextBoxColumn938
            DataGridViewTextBoxColumn938.HeaderText = "کد";
            DataGridViewTextBoxColumn938.Name = "DataGridViewTextBoxColumn938";

            // DataGridViewTextBoxColumn939
            DataGridViewTextBoxColumn939.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            DataGridViewTextBoxColumn939.HeaderText = "نام";
            DataGridViewTextBoxColumn939.Name = "DataGridViewTextBoxColumn939";

            // DataGridViewTextBoxColumn940
            DataGridViewTextBoxColumn940.HeaderText = "ردیف انبار";
            DataGridViewTextBoxColumn940.Name = "DataGridViewTextBoxColumn940";
            DataGridViewTextBoxColumn940.Visible = false;

            // DataGridViewTextBoxColumn941
            DataGridViewTextBoxColumn941.HeaderText = "انبار";
            DataGridViewTextBoxColumn941.Name = "DataGridViewTextBoxColumn941";

            // DataGridViewTextBoxColumn942
            DataGridViewTextBoxColumn942.HeaderText = "مقدار";
            DataGridViewTextBoxColumn942.Name = "DataGridViewTextBoxColumn942";

            // DataGridViewTextBoxColumn943
            DataGridViewTextBoxColumn943.HeaderText = "واحد";
            DataGridViewTextBoxColumn943.Name = "DataGridViewTextBoxColumn943";

            // DataGridViewTextBoxColumn944
            dataGridViewCellStyle1.Format = "N0";
            DataGridViewTextBoxColumn944.DefaultCellStyle = dataGridViewCellStyle1;
            DataGridViewTextBoxColumn944.HeaderText = "مبلغ";
            DataGridViewTextBoxColumn944.Name = "DataGridViewTextBoxColumn944";

            // DataGridViewTextBoxColumn945
            dataGridViewCellStyle2.Format = "N0";
            DataGridViewTextBoxColumn945.DefaultCellStyle = dataGridViewCellStyle2;
            DataGridViewTextBoxColumn945.HeaderText = "جمع";
            DataGridViewTextBoxColumn945.Name = "DataGridViewTextBoxColumn945";

            // DataGridViewTextBoxColumn886
            DataGridViewTextBoxColumn886.HeaderText = "کد";
            DataGridViewTextBoxColumn886.Name = "DataGridViewTextBoxColumn886";
            DataGridViewTextBoxColumn886.Visible = false;

            // DataGridViewTextBoxColumn887
            DataGridViewTextBoxColumn887.HeaderText = "شرح اقلام";
            DataGridViewTextBoxColumn887.Name = "DataGridViewTextBoxColumn887";
            DataGridViewTextBoxColumn887.Visible = false;

            // DataGridViewTextBoxColumn888
            DataGridViewTextBoxColumn888.HeaderText = "تخفیف";
            DataGridViewTextBoxColumn888.Name = "DataGridViewTextBoxColumn888";
            DataGridViewTextBoxColumn888.Visible = false;

            // DataGridViewTextBoxColumn889
            DataGridViewTextBoxColumn889.HeaderText = "سریال کالا";
            DataGridViewTextBoxColumn889.Name = "DataGridViewTextBoxColumn889";
            DataGridViewTextBoxColumn889.Visible = false;

            // DataGridViewTextBoxColumn890
            DataGridViewTextBoxColumn890.HeaderText = "ردیف واحد";
            DataGridViewTextBoxColumn890.Name = "DataGridViewTextBoxColumn890";
            DataGridViewTextBoxColumn890.Visible = false;

            // DataGridViewTextBoxColumn891
            DataGridViewTextBoxColumn891.HeaderText = "واحد کل";
            DataGridViewTextBoxColumn891.Name = "DataGridViewTextBoxColumn891";
            DataGridViewTextBoxColumn891.Visible = false;

            // DataGridViewTextBoxColumn892
            DataGridViewTextBoxColumn892.HeaderText = "ردیف کالا";
            DataGridViewTextBoxColumn892.Name = "DataGridViewTextBoxColumn892";
            DataGridViewTextBoxColumn892.Visible = false;

            // DataGridViewTextBoxColumn893
            DataGridViewTextBoxColumn893.HeaderText = "کد";
            DataGridViewTextBoxColumn893.Name = "DataGridViewTextBoxColumn893";

            // DataGridViewTextBoxColumn894
            DataGridViewTextBoxColumn894.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            DataGridViewTextBoxColumn894.HeaderText = "نام";
            DataGridViewTextBoxColumn894.Name = "DataGridViewTextBoxColumn894";

            // DataGridViewTextBoxColumn895
            DataGridViewTextBoxColumn895.HeaderText = "ردیف انبار";
            DataGridViewTextBoxColumn895.Name = "DataGridViewTextBoxColumn895";
            DataGridViewTextBoxColumn895.Visible = false;

            // DataGridViewTextBoxColumn896
            DataGridViewTextBoxColumn896.HeaderText = "انبار";
            DataGridViewTextBoxColumn896.Name = "DataGridViewTextBoxColumn896";

            // DataGridViewTextBoxColumn897
            DataGridViewTextBoxColumn897.HeaderText = "مقدار";
            DataGridViewTextBoxColumn897.Name = "DataGridViewTextBoxColumn897";

            // DataGridViewTextBoxColumn898
            DataGridViewTextBoxColumn898.HeaderText = "واحد";
            DataGridViewTextBoxColumn898.Name = "DataGridViewTextBoxColumn898";

            // DataGridViewTextBoxColumn899
            dataGridViewCellStyle36.Format = "N0";
            DataGridViewTextBoxColumn899.DefaultCellStyle = dataGridViewCellStyle36;
            DataGridViewTextBoxColumn899.HeaderText = "مبلغ";
            DataGridViewTextBoxColumn899.Name = "DataGridViewTextBoxColumn899";
        }
    }
}
