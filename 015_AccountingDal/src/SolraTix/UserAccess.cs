using PacketParser;
using PacketParser.Access;
using PacketParser.Entities;
using Serilog;
using System;
using System.Data.SqlClient;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using JallaLio.AssistanceClasses;

namespace SolraTix {
    public partial class UserAccess {
        public static async Task<AccessLevel> CopyAsync(short UserId, SqlConnection cn,string sqlConnectionString)
        {
            AccessLevel ret = new AccessLevel();

            // The version-5 access model (settings A_101_U.. to A_527_U..: SellAccess.Sl_*, BuyAccess.Db_*, ...) has no
            // counterpart in the current AccessLevel and nothing reads it; a transferred user keeps AccessLevel's defaults.
#if false
            ret.SellAccess = new SellAccess
            {
                Av_SellCost = await GetValueAsync(sqlConnectionString, (short)101, UserId, cn),
                Du_depot_charge = await GetValueAsync(sqlConnectionString, (short)102, UserId, cn),
                Du_fx_1 = await GetValueAsync(sqlConnectionString, (short)103, UserId, cn),
                Du_sib_1_0 = await GetValueAsync(sqlConnectionString, (short)104, UserId, cn),
                Du_sib_2_0 = await GetValueAsync(sqlConnectionString, (short)105, UserId, cn),
                Du_sib_sell_1 = await GetValueAsync(sqlConnectionString, (short)106, UserId, cn),
                Du_sib_sell_2 = await GetValueAsync(sqlConnectionString, (short)107, UserId, cn),
                Du_sib_sell_3 = await GetValueAsync(sqlConnectionString, (short)108, UserId, cn),
                Du_sib_sell_4 = await GetValueAsync(sqlConnectionString, (short)109, UserId, cn),
                Du_sib_sell_5 = await GetValueAsync(sqlConnectionString, (short)110, UserId, cn),
                Du_sib_service_charge_3 = await GetValueAsync(sqlConnectionString, (short)111, UserId, cn),
                Du_sib_service_charge_4 = await GetValueAsync(sqlConnectionString, (short)112, UserId, cn),
                M_NoeService = await GetValueAsync(sqlConnectionString, (short)113, UserId, cn),
                M_Price = await GetValueAsync(sqlConnectionString, (short)114, UserId, cn),
                M_bank = await GetValueAsync(sqlConnectionString, (short)115, UserId, cn),
                M_check = await GetValueAsync(sqlConnectionString, (short)116, UserId, cn),
                M_hazine_Add = await GetValueAsync(sqlConnectionString, (short)117, UserId, cn),
                M_hazine_mblgh = await GetValueAsync(sqlConnectionString, (short)118, UserId, cn),
                M_hazine_Type = await GetValueAsync(sqlConnectionString, (short)119, UserId, cn),
                M_hazine_UserGp = await GetValueAsync(sqlConnectionString, (short)120, UserId, cn),
                M_sandogh = await GetValueAsync(sqlConnectionString, (short)121, UserId, cn),
                M_service = await GetValueAsync(sqlConnectionString, (short)122, UserId, cn),
                Sl_S_fx = await GetValueAsync(sqlConnectionString, (short)123, UserId, cn),
                Sl_ba_Date_Time = await GetValueAsync(sqlConnectionString, (short)124, UserId, cn),
                Sl_ba_nobat = await GetValueAsync(sqlConnectionString, (short)125, UserId, cn),
                Sl_ba_tedad = await GetValueAsync(sqlConnectionString, (short)126, UserId, cn),
                Sl_khadamat = await GetValueAsync(sqlConnectionString, (short)127, UserId, cn),
                Sl_kh_p_S = await GetValueAsync(sqlConnectionString, (short)128, UserId, cn),
                Sl_p_tedad = await GetValueAsync(sqlConnectionString, (short)129, UserId, cn),
                Sl_set_bardasht = await GetValueAsync(sqlConnectionString, (short)130, UserId, cn),
                Sl_set_price_all = await GetValueAsync(sqlConnectionString, (short)131, UserId, cn),
                Sl_sib = await GetValueAsync(sqlConnectionString, (short)132, UserId, cn),
                Sl_sib_2_0 = await GetValueAsync(sqlConnectionString, (short)133, UserId, cn),
                Sl_sib_n = await GetValueAsync(sqlConnectionString, (short)134, UserId, cn),
                Sl_s_all = await GetValueAsync(sqlConnectionString, (short)135, UserId, cn),
                Sl_s_code = await GetValueAsync(sqlConnectionString, (short)136, UserId, cn),
                Sl_s_desc = await GetValueAsync(sqlConnectionString, (short)137, UserId, cn),
                Sl_s_name = await GetValueAsync(sqlConnectionString, (short)138, UserId, cn),
                Sl_s_p_pbk = await GetValueAsync(sqlConnectionString, (short)139, UserId, cn),
                Sl_s_price = await GetValueAsync(sqlConnectionString, (short)140, UserId, cn),
                Sl_s_price_am = await GetValueAsync(sqlConnectionString, (short)141, UserId, cn),
                Sl_s_tol = await GetValueAsync(sqlConnectionString, (short)142, UserId, cn),
                Sl_s_tol_am = await GetValueAsync(sqlConnectionString, (short)143, UserId, cn),
                Sl_s_type = await GetValueAsync(sqlConnectionString, (short)144, UserId, cn),
                Sl_s_vazn = await GetValueAsync(sqlConnectionString, (short)145, UserId, cn),
                Sl_sh_bardasht = await GetValueAsync(sqlConnectionString, (short)146, UserId, cn),
                Sl_tedad = await GetValueAsync(sqlConnectionString, (short)147, UserId, cn),
                Sl_u_user = await GetValueAsync(sqlConnectionString, (short)148, UserId, cn),
                Sl_was = await GetValueAsync(sqlConnectionString, (short)149, UserId, cn),
            };

            ret.BuyAccess = new BuyAccess
            {
                Ab_buyCost = await GetValueAsync(sqlConnectionString, (short)150, UserId, cn),
                Db_bank = await GetValueAsync(sqlConnectionString, (short)151, UserId, cn),
                Db_bb_Date_Time = await GetValueAsync(sqlConnectionString, (short)152, UserId, cn),
                Db_bb_nobat = await GetValueAsync(sqlConnectionString, (short)153, UserId, cn),
                Db_bb_tedad = await GetValueAsync(sqlConnectionString, (short)154, UserId, cn),
                Db_b_code = await GetValueAsync(sqlConnectionString, (short)155, UserId, cn),
                Db_b_desc = await GetValueAsync(sqlConnectionString, (short)156, UserId, cn),
                Db_b_fx = await GetValueAsync(sqlConnectionString, (short)157, UserId, cn),
                Db_b_name = await GetValueAsync(sqlConnectionString, (short)158, UserId, cn),
                Db_b_p_pbk = await GetValueAsync(sqlConnectionString, (short)159, UserId, cn),
                Db_b_price = await GetValueAsync(sqlConnectionString, (short)160, UserId, cn),
                Db_b_price_am = await GetValueAsync(sqlConnectionString, (short)161, UserId, cn),
                Db_b_tol = await GetValueAsync(sqlConnectionString, (short)162, UserId, cn),
                Db_b_tol_am = await GetValueAsync(sqlConnectionString, (short)163, UserId, cn),
                Db_b_type = await GetValueAsync(sqlConnectionString, (short)164, UserId, cn),
                Db_b_vazn = await GetValueAsync(sqlConnectionString, (short)165, UserId, cn),
                Db_depot_charge = await GetValueAsync(sqlConnectionString, (short)166, UserId, cn),
                Db_khadamat = await GetValueAsync(sqlConnectionString, (short)167, UserId, cn),
                Db_khadamat_p = await GetValueAsync(sqlConnectionString, (short)168, UserId, cn),
                Db_kh_p_S = await GetValueAsync(sqlConnectionString, (short)169, UserId, cn),
                Db_p_tedad = await GetValueAsync(sqlConnectionString, (short)170, UserId, cn),
                Db_set_price_all = await GetValueAsync(sqlConnectionString, (short)171, UserId, cn),
                Db_sib = await GetValueAsync(sqlConnectionString, (short)172, UserId, cn),
                Db_sib_3_0 = await GetValueAsync(sqlConnectionString, (short)173, UserId, cn),
                Db_sib_b_n = await GetValueAsync(sqlConnectionString, (short)174, UserId, cn),
                Db_sib_b_n_2 = await GetValueAsync(sqlConnectionString, (short)175, UserId, cn),
                Db_sib_b_n_3 = await GetValueAsync(sqlConnectionString, (short)176, UserId, cn),
                Db_sib_buy_0 = await GetValueAsync(sqlConnectionString, (short)177, UserId, cn),
                Db_sib_n = await GetValueAsync(sqlConnectionString, (short)178, UserId, cn),
                Db_sib_nn = await GetValueAsync(sqlConnectionString, (short)179, UserId, cn),
                Db_tedad = await GetValueAsync(sqlConnectionString, (short)180, UserId, cn),
            };

            ret.BackSellAccess = new BackSellAccess
            {
                Bf_S_code = await GetValueAsync(sqlConnectionString, (short)181, UserId, cn),
                Bf_p_tedad = await GetValueAsync(sqlConnectionString, (short)182, UserId, cn),
                Bf_tedad = await GetValueAsync(sqlConnectionString, (short)183, UserId, cn),
                Bf_bardasht = await GetValueAsync(sqlConnectionString, (short)184, UserId, cn),
                Bf_bardasht_2 = await GetValueAsync(sqlConnectionString, (short)185, UserId, cn),
                Bf_vazn = await GetValueAsync(sqlConnectionString, (short)186, UserId, cn),
                Bf_vazn_2 = await GetValueAsync(sqlConnectionString, (short)187, UserId, cn),
                Bf_s_name = await GetValueAsync(sqlConnectionString, (short)188, UserId, cn),
                Bf_s_all = await GetValueAsync(sqlConnectionString, (short)189, UserId, cn),
                Bf_s_type = await GetValueAsync(sqlConnectionString, (short)190, UserId, cn),
                Bf_s_price = await GetValueAsync(sqlConnectionString, (short)191, UserId, cn),
                Bf_s_p_pbk = await GetValueAsync(sqlConnectionString, (short)192, UserId, cn),
                Bf_s_vazn = await GetValueAsync(sqlConnectionString, (short)193, UserId, cn),
                Bf_s_tol = await GetValueAsync(sqlConnectionString, (short)194, UserId, cn),
                Bf_s_tol_am = await GetValueAsync(sqlConnectionString, (short)195, UserId, cn),
                Bf_s_price_am = await GetValueAsync(sqlConnectionString, (short)196, UserId, cn),
                Bf_s_desc = await GetValueAsync(sqlConnectionString, (short)197, UserId, cn),
                Bf_kh_p_S = await GetValueAsync(sqlConnectionString, (short)198, UserId, cn),
                Bf_u_user = await GetValueAsync(sqlConnectionString, (short)199, UserId, cn),
                Bf_was = await GetValueAsync(sqlConnectionString, (short)200, UserId, cn),
                Bf_depot_charge = await GetValueAsync(sqlConnectionString, (short)201, UserId, cn),
                Bf_khadamat = await GetValueAsync(sqlConnectionString, (short)202, UserId, cn),
                Bf_ba_nobat = await GetValueAsync(sqlConnectionString, (short)203, UserId, cn),
                Bf_ba_tedad = await GetValueAsync(sqlConnectionString, (short)204, UserId, cn),
                Bf_ba_Date_Time = await GetValueAsync(sqlConnectionString, (short)205, UserId, cn),
                Bf_set_price_all = await GetValueAsync(sqlConnectionString, (short)206, UserId, cn),
            };

            ret.BackBuyAccess = new BackBuyAccess
            {
                Fb_S_code = await GetValueAsync(sqlConnectionString, (short)207, UserId, cn),
                Fb_p_tedad = await GetValueAsync(sqlConnectionString, (short)208, UserId, cn),
                Fb_tedad = await GetValueAsync(sqlConnectionString, (short)209, UserId, cn),
                Fb_bardasht = await GetValueAsync(sqlConnectionString, (short)210, UserId, cn),
                Fb_bardasht_2 = await GetValueAsync(sqlConnectionString, (short)211, UserId, cn),
                Fb_vazn = await GetValueAsync(sqlConnectionString, (short)212, UserId, cn),
                Fb_vazn_2 = await GetValueAsync(sqlConnectionString, (short)213, UserId, cn),
                Fb_s_name = await GetValueAsync(sqlConnectionString, (short)214, UserId, cn),
                Fb_tol_am = await GetValueAsync(sqlConnectionString, (short)215, UserId, cn),
                Fb_price_am = await GetValueAsync(sqlConnectionString, (short)216, UserId, cn),
                Fb_s_price = await GetValueAsync(sqlConnectionString, (short)217, UserId, cn),
                Fb_s_type = await GetValueAsync(sqlConnectionString, (short)218, UserId, cn),
                Fb_s_tol = await GetValueAsync(sqlConnectionString, (short)219, UserId, cn),
                Fb_desc = await GetValueAsync(sqlConnectionString, (short)220, UserId, cn),
                Fb_khadamat = await GetValueAsync(sqlConnectionString, (short)221, UserId, cn),
                Fb_was = await GetValueAsync(sqlConnectionString, (short)222, UserId, cn),
                Fb_u_user = await GetValueAsync(sqlConnectionString, (short)223, UserId, cn),
                Fb_depot_charge = await GetValueAsync(sqlConnectionString, (short)224, UserId, cn),
                Fb_ba_Date_Time = await GetValueAsync(sqlConnectionString, (short)225, UserId, cn),
                Fb_ba_nobat = await GetValueAsync(sqlConnectionString, (short)226, UserId, cn),
                Fb_ba_tedad = await GetValueAsync(sqlConnectionString, (short)227, UserId, cn),
                Fb_p_pbk = await GetValueAsync(sqlConnectionString, (short)228, UserId, cn),
                Fb_s_all = await GetValueAsync(sqlConnectionString, (short)229, UserId, cn),
                Fb_kh_p_S = await GetValueAsync(sqlConnectionString, (short)230, UserId, cn),
                Fb_s_price_am = await GetValueAsync(sqlConnectionString, (short)231, UserId, cn),
                Fb_set_price_all = await GetValueAsync(sqlConnectionString, (short)232, UserId, cn),
                Fb_s_p_pbk = await GetValueAsync(sqlConnectionString, (short)233, UserId, cn),
            };

            ret.ReceptionAccess = new ReceptionAccess
            {
                AR_revard = await GetValueAsync(sqlConnectionString, (short)234, UserId, cn),
                AR_bank = await GetValueAsync(sqlConnectionString, (short)235, UserId, cn),
                AR_hazine = await GetValueAsync(sqlConnectionString, (short)236, UserId, cn),
                AR_check = await GetValueAsync(sqlConnectionString, (short)237, UserId, cn),
                AR_daryaft = await GetValueAsync(sqlConnectionString, (short)238, UserId, cn),
                AR_sandogh = await GetValueAsync(sqlConnectionString, (short)239, UserId, cn),
                AR_Vam = await GetValueAsync(sqlConnectionString, (short)240, UserId, cn),
                AR_active_bank_service = await GetValueAsync(sqlConnectionString, (short)241, UserId, cn),
                AR_active_other_service = await GetValueAsync(sqlConnectionString, (short)242, UserId, cn),
                AR_active_zarar_sood = await GetValueAsync(sqlConnectionString, (short)243, UserId, cn),
                AR_active_revard = await GetValueAsync(sqlConnectionString, (short)244, UserId, cn),
            };

            ret.PardakhtAccess = new PardakhtAccess
            {
                AP_bank = await GetValueAsync(sqlConnectionString, (short)245, UserId, cn),
                AP_revard = await GetValueAsync(sqlConnectionString, (short)246, UserId, cn),
                AP_hazine = await GetValueAsync(sqlConnectionString, (short)247, UserId, cn),
                AP_check = await GetValueAsync(sqlConnectionString, (short)248, UserId, cn),
                AP_sandogh = await GetValueAsync(sqlConnectionString, (short)249, UserId, cn),
                AP_Vam = await GetValueAsync(sqlConnectionString, (short)250, UserId, cn),
                AP_koliat = await GetValueAsync(sqlConnectionString, (short)251, UserId, cn),
                Ap_koliat_nesbatbeja = await GetValueAsync(sqlConnectionString, (short)252, UserId, cn),
                Ap_daryaft = await GetValueAsync(sqlConnectionString, (short)253, UserId, cn),
                Ap_active_bank = await GetValueAsync(sqlConnectionString, (short)254, UserId, cn),
                Ap_active_zarar_sood = await GetValueAsync(sqlConnectionString, (short)255, UserId, cn),
                Ap_active_revard = await GetValueAsync(sqlConnectionString, (short)256, UserId, cn),
            };

            ret.PishFactor = new PishFactor
            {
                PF_s_name = await GetValueAsync(sqlConnectionString, (short)257, UserId, cn),
                PF_s_code = await GetValueAsync(sqlConnectionString, (short)258, UserId, cn),
                PF_tedad = await GetValueAsync(sqlConnectionString, (short)259, UserId, cn),
                PF_p_tedad = await GetValueAsync(sqlConnectionString, (short)260, UserId, cn),
                PF_vazn = await GetValueAsync(sqlConnectionString, (short)261, UserId, cn),
                PF_user = await GetValueAsync(sqlConnectionString, (short)262, UserId, cn),
                PF_S_sodoor = await GetValueAsync(sqlConnectionString, (short)263, UserId, cn),
                PF_desc = await GetValueAsync(sqlConnectionString, (short)264, UserId, cn),
            };

            ret.TolidAccess = new TolidAccess
            {
                T_S_all = await GetValueAsync(sqlConnectionString, (short)265, UserId, cn),
                T_ax = await GetValueAsync(sqlConnectionString, (short)266, UserId, cn),
                T_S_code = await GetValueAsync(sqlConnectionString, (short)267, UserId, cn),
                T_tedad = await GetValueAsync(sqlConnectionString, (short)268, UserId, cn),
            };

            ret.ManualSanadAccess = new ManualSanadAccess
            {
                Ms = await GetValueAsync(sqlConnectionString, (short)269, UserId, cn),
                Ms_2 = await GetValueAsync(sqlConnectionString, (short)270, UserId, cn),
                Ms_3 = await GetValueAsync(sqlConnectionString, (short)271, UserId, cn),
                Ms_4 = await GetValueAsync(sqlConnectionString, (short)272, UserId, cn),
            };

            ret.UserAccess = new PacketParser.Access.UserAccess
            {
                U_last_info_sefareshi_2 = await GetValueAsync(sqlConnectionString, (short)273, UserId, cn),
                U_last_info_old = await GetValueAsync(sqlConnectionString, (short)274, UserId, cn),
                U_last_info_bank_Mande = await GetValueAsync(sqlConnectionString, (short)275, UserId, cn),
                U_last_info_user = await GetValueAsync(sqlConnectionString, (short)276, UserId, cn),
                U_last_info_sandogh_mande = await GetValueAsync(sqlConnectionString, (short)277, UserId, cn),
                U_last_info_mojoodi_s = await GetValueAsync(sqlConnectionString, (short)278, UserId, cn),
                U_last_info_date = await GetValueAsync(sqlConnectionString, (short)279, UserId, cn),
                U_last_info_sefareshi = await GetValueAsync(sqlConnectionString, (short)280, UserId, cn),
                U_last_info_check_sanadar = await GetValueAsync(sqlConnectionString, (short)281, UserId, cn),
                U_last_info_hazine = await GetValueAsync(sqlConnectionString, (short)282, UserId, cn),
                U_last_info_check_raej = await GetValueAsync(sqlConnectionString, (short)283, UserId, cn),
                U_last_info_bed_bes = await GetValueAsync(sqlConnectionString, (short)284, UserId, cn),
            };

            ret.ProductAccess = new ProductAccess
            {
                Sa_Code = await GetValueAsync(sqlConnectionString, (short)285, UserId, cn),
                Sa_Name = await GetValueAsync(sqlConnectionString, (short)286, UserId, cn),
                Sa_Vazn = await GetValueAsync(sqlConnectionString, (short)287, UserId, cn),
                Sa_Tol = await GetValueAsync(sqlConnectionString, (short)288, UserId, cn),
                Sa_Tol_AM = await GetValueAsync(sqlConnectionString, (short)289, UserId, cn),
                Sa_Price_AM = await GetValueAsync(sqlConnectionString, (short)290, UserId, cn),
                Sa_Daraj = await GetValueAsync(sqlConnectionString, (short)291, UserId, cn),
                Sa_Khat = await GetValueAsync(sqlConnectionString, (short)292, UserId, cn),
                Sa_Kiss = await GetValueAsync(sqlConnectionString, (short)293, UserId, cn),
                Sa_Shomare_Gharardad = await GetValueAsync(sqlConnectionString, (short)294, UserId, cn),
                Sa_Type = await GetValueAsync(sqlConnectionString, (short)295, UserId, cn),
                Sa_Payan_Masuliat = await GetValueAsync(sqlConnectionString, (short)296, UserId, cn),
                Sa_Start_Masuliat = await GetValueAsync(sqlConnectionString, (short)297, UserId, cn),
                Sa_Marakez = await GetValueAsync(sqlConnectionString, (short)298, UserId, cn),
                Sa_Baste_Bandi = await GetValueAsync(sqlConnectionString, (short)299, UserId, cn),
                Sa_Mandegari = await GetValueAsync(sqlConnectionString, (short)300, UserId, cn),
                Sa_Low = await GetValueAsync(sqlConnectionString, (short)301, UserId, cn),
                Sa_High = await GetValueAsync(sqlConnectionString, (short)302, UserId, cn),
                Sa_Close = await GetValueAsync(sqlConnectionString, (short)303, UserId, cn),
                Sa_PBuy = await GetValueAsync(sqlConnectionString, (short)304, UserId, cn),
                Sa_PSell = await GetValueAsync(sqlConnectionString, (short)305, UserId, cn),
                Sa_SPackaging = await GetValueAsync(sqlConnectionString, (short)306, UserId, cn),
                Sa_PPackaging = await GetValueAsync(sqlConnectionString, (short)307, UserId, cn),
                Sa_TimeUser = await GetValueAsync(sqlConnectionString, (short)308, UserId, cn),
                Sa_Darsad_sood = await GetValueAsync(sqlConnectionString, (short)309, UserId, cn),
                Sa_Waz = await GetValueAsync(sqlConnectionString, (short)310, UserId, cn),
                Sa_WasBuy = await GetValueAsync(sqlConnectionString, (short)311, UserId, cn),
            };

            ret.CustomerAccess = new CustomerAccess
            {
                Sa_Code = await GetValueAsync(sqlConnectionString, (short)312, UserId, cn),
                Sa_Name = await GetValueAsync(sqlConnectionString, (short)313, UserId, cn),
                Sa_Detail_Name = await GetValueAsync(sqlConnectionString, (short)314, UserId, cn),
                Sa_Melli_Code = await GetValueAsync(sqlConnectionString, (short)315, UserId, cn),
                Sa_Code_Eghtesadi = await GetValueAsync(sqlConnectionString, (short)316, UserId, cn),
                Sa_Tel = await GetValueAsync(sqlConnectionString, (short)317, UserId, cn),
                Sa_Zone = await GetValueAsync(sqlConnectionString, (short)318, UserId, cn),
                Sa_Address = await GetValueAsync(sqlConnectionString, (short)319, UserId, cn),
                Sa_Darsad_Takhfif = await GetValueAsync(sqlConnectionString, (short)320, UserId, cn),
                Sa_Sood_TA = await GetValueAsync(sqlConnectionString, (short)321, UserId, cn),
                Sa_Sood_KB = await GetValueAsync(sqlConnectionString, (short)322, UserId, cn),
                Sa_Haraj_SBT = await GetValueAsync(sqlConnectionString, (short)323, UserId, cn),
                Sa_Type = await GetValueAsync(sqlConnectionString, (short)324, UserId, cn),
                Sa_Pasvand_Name = await GetValueAsync(sqlConnectionString, (short)325, UserId, cn),
                Sa_Is_Noo_Kh = await GetValueAsync(sqlConnectionString, (short)326, UserId, cn),
                Sa_Mahsool = await GetValueAsync(sqlConnectionString, (short)327, UserId, cn),
                Sa_Mandegari = await GetValueAsync(sqlConnectionString, (short)328, UserId, cn),
                Sa_Credit = await GetValueAsync(sqlConnectionString, (short)329, UserId, cn),
                Sa_Commpany = await GetValueAsync(sqlConnectionString, (short)330, UserId, cn),
                Sa_PriceGp = await GetValueAsync(sqlConnectionString, (short)331, UserId, cn),
                Sa_Archive = await GetValueAsync(sqlConnectionString, (short)332, UserId, cn),
                Sa_Email = await GetValueAsync(sqlConnectionString, (short)333, UserId, cn),
                Sa_TimeUser = await GetValueAsync(sqlConnectionString, (short)334, UserId, cn),
                Sa_Desc = await GetValueAsync(sqlConnectionString, (short)335, UserId, cn),
                Sa_Bedehi = await GetValueAsync(sqlConnectionString, (short)336, UserId, cn),
                Sa_QomAccTafsili = await GetValueAsync(sqlConnectionString, (short)337, UserId, cn),
                Sa_Meli_Shenase = await GetValueAsync(sqlConnectionString, (short)338, UserId, cn),
                Sa_Name_Namayande = await GetValueAsync(sqlConnectionString, (short)339, UserId, cn),
                Sa_Mobile = await GetValueAsync(sqlConnectionString, (short)340, UserId, cn),
                Sa_Mobile_Namayande = await GetValueAsync(sqlConnectionString, (short)341, UserId, cn),
                Sa_code_posti = await GetValueAsync(sqlConnectionString, (short)342, UserId, cn),
                Sa_Fax = await GetValueAsync(sqlConnectionString, (short)343, UserId, cn),
                Sa_WasBuy = await GetValueAsync(sqlConnectionString, (short)344, UserId, cn),
                Sa_WasSell = await GetValueAsync(sqlConnectionString, (short)345, UserId, cn),
                Sa_InternetCode = await GetValueAsync(sqlConnectionString, (short)346, UserId, cn),
            };

            ret.ServicesAccess = new ServicesAccess
            {
                Ss_Code = await GetValueAsync(sqlConnectionString, (short)347, UserId, cn),
                Ss_Name = await GetValueAsync(sqlConnectionString, (short)348, UserId, cn),
                Ss_Detail_Name = await GetValueAsync(sqlConnectionString, (short)349, UserId, cn),
                Ss_Melli_Code = await GetValueAsync(sqlConnectionString, (short)350, UserId, cn),
                Ss_Code_Eghtesadi = await GetValueAsync(sqlConnectionString, (short)351, UserId, cn),
                Ss_Tel = await GetValueAsync(sqlConnectionString, (short)352, UserId, cn),
                Ss_Zone = await GetValueAsync(sqlConnectionString, (short)353, UserId, cn),
                Ss_Address = await GetValueAsync(sqlConnectionString, (short)354, UserId, cn),
                Ss_Darsad_Takhfif = await GetValueAsync(sqlConnectionString, (short)355, UserId, cn),
                Ss_Sood_TA = await GetValueAsync(sqlConnectionString, (short)356, UserId, cn),
                Ss_Sood_KB = await GetValueAsync(sqlConnectionString, (short)357, UserId, cn),
                Ss_Haraj_SBT = await GetValueAsync(sqlConnectionString, (short)358, UserId, cn),
                Ss_Type = await GetValueAsync(sqlConnectionString, (short)359, UserId, cn),
                Ss_Pasvand_Name = await GetValueAsync(sqlConnectionString, (short)360, UserId, cn),
                Ss_Is_Noo_Kh = await GetValueAsync(sqlConnectionString, (short)361, UserId, cn),
                Ss_Mahsool = await GetValueAsync(sqlConnectionString, (short)362, UserId, cn),
                Ss_Mandegari = await GetValueAsync(sqlConnectionString, (short)363, UserId, cn),
                Ss_Credit = await GetValueAsync(sqlConnectionString, (short)364, UserId, cn),
                Ss_Commpany = await GetValueAsync(sqlConnectionString, (short)365, UserId, cn),
                Ss_PriceGp = await GetValueAsync(sqlConnectionString, (short)366, UserId, cn),
                Ss_Archive = await GetValueAsync(sqlConnectionString, (short)367, UserId, cn),
                Ss_Email = await GetValueAsync(sqlConnectionString, (short)368, UserId, cn),
                Ss_TimeUser = await GetValueAsync(sqlConnectionString, (short)369, UserId, cn),
                Ss_Desc = await GetValueAsync(sqlConnectionString, (short)370, UserId, cn),
                Ss_Bedehi = await GetValueAsync(sqlConnectionString, (short)371, UserId, cn),
                Ss_QomAccTafsili = await GetValueAsync(sqlConnectionString, (short)372, UserId, cn),
                Ss_Meli_Shenase = await GetValueAsync(sqlConnectionString, (short)373, UserId, cn),
                Ss_Name_Namayande = await GetValueAsync(sqlConnectionString, (short)374, UserId, cn),
                Ss_Mobile = await GetValueAsync(sqlConnectionString, (short)375, UserId, cn),
                Ss_Mobile_Namayande = await GetValueAsync(sqlConnectionString, (short)376, UserId, cn),
                Ss_code_posti = await GetValueAsync(sqlConnectionString, (short)377, UserId, cn),
                Ss_Fax = await GetValueAsync(sqlConnectionString, (short)378, UserId, cn),
                Ss_WasBuy = await GetValueAsync(sqlConnectionString, (short)379, UserId, cn),
                Ss_WasSell = await GetValueAsync(sqlConnectionString, (short)380, UserId, cn),
                Ss_InternetCode = await GetValueAsync(sqlConnectionString, (short)381, UserId, cn),
            };

            ret.DepotAccess = new DepotAccess
            {
                DP_Code = await GetValueAsync(sqlConnectionString, (short)382, UserId, cn),
                DP_Name = await GetValueAsync(sqlConnectionString, (short)383, UserId, cn),
                DP_Tel = await GetValueAsync(sqlConnectionString, (short)384, UserId, cn),
                DP_Zone = await GetValueAsync(sqlConnectionString, (short)385, UserId, cn),
                DP_Address = await GetValueAsync(sqlConnectionString, (short)386, UserId, cn),
                DP_Sarparasht = await GetValueAsync(sqlConnectionString, (short)387, UserId, cn),
                DP_Type = await GetValueAsync(sqlConnectionString, (short)388, UserId, cn),
                DP_WasBuy = await GetValueAsync(sqlConnectionString, (short)389, UserId, cn),
                DP_WasSell = await GetValueAsync(sqlConnectionString, (short)390, UserId, cn),
            };

            ret.SandoghAccess = new SandoghAccess
            {
                M_Code = await GetValueAsync(sqlConnectionString, (short)391, UserId, cn),
                M_Name = await GetValueAsync(sqlConnectionString, (short)392, UserId, cn),
                M_Type = await GetValueAsync(sqlConnectionString, (short)393, UserId, cn),
                M_WasBuy = await GetValueAsync(sqlConnectionString, (short)394, UserId, cn),
                M_WasSell = await GetValueAsync(sqlConnectionString, (short)395, UserId, cn),
            };

            ret.BankAccess = new BankAccess
            {
                B_Code = await GetValueAsync(sqlConnectionString, (short)396, UserId, cn),
                B_Name = await GetValueAsync(sqlConnectionString, (short)397, UserId, cn),
                B_WasBuy = await GetValueAsync(sqlConnectionString, (short)398, UserId, cn),
                B_WasSell = await GetValueAsync(sqlConnectionString, (short)399, UserId, cn),
                B_Type = await GetValueAsync(sqlConnectionString, (short)400, UserId, cn),
                B_OpenType = await GetValueAsync(sqlConnectionString, (short)401, UserId, cn),
            };

            ret.HazineAccess = new HazineAccess
            {
                H_Code = await GetValueAsync(sqlConnectionString, (short)402, UserId, cn),
                H_Name = await GetValueAsync(sqlConnectionString, (short)403, UserId, cn),
                H_Name_Ashkhas = await GetValueAsync(sqlConnectionString, (short)404, UserId, cn),
                H_SerTypeAshkhas = await GetValueAsync(sqlConnectionString, (short)405, UserId, cn),
                H_SerTypeHaghighi = await GetValueAsync(sqlConnectionString, (short)406, UserId, cn),
                H_Type_Masraf = await GetValueAsync(sqlConnectionString, (short)407, UserId, cn),
                H_SerTypeHoghooghi = await GetValueAsync(sqlConnectionString, (short)408, UserId, cn),
                H_Name_Haghighi = await GetValueAsync(sqlConnectionString, (short)409, UserId, cn),
                H_PriceType = await GetValueAsync(sqlConnectionString, (short)410, UserId, cn),
                H_SerType1 = await GetValueAsync(sqlConnectionString, (short)411, UserId, cn),
                H_SerType2 = await GetValueAsync(sqlConnectionString, (short)412, UserId, cn),
                H_SerType3 = await GetValueAsync(sqlConnectionString, (short)413, UserId, cn),
                H_SerType4 = await GetValueAsync(sqlConnectionString, (short)414, UserId, cn),
                H_SerType5 = await GetValueAsync(sqlConnectionString, (short)415, UserId, cn),
                H_SerType6 = await GetValueAsync(sqlConnectionString, (short)416, UserId, cn),
                H_SerType7 = await GetValueAsync(sqlConnectionString, (short)417, UserId, cn),
                H_SerType8 = await GetValueAsync(sqlConnectionString, (short)418, UserId, cn),
                H_SerType9 = await GetValueAsync(sqlConnectionString, (short)419, UserId, cn),
                H_SerType10 = await GetValueAsync(sqlConnectionString, (short)420, UserId, cn),
                H_SerType11 = await GetValueAsync(sqlConnectionString, (short)421, UserId, cn),
                H_SerType12 = await GetValueAsync(sqlConnectionString, (short)422, UserId, cn),
                H_SerType13 = await GetValueAsync(sqlConnectionString, (short)423, UserId, cn),
                H_SerType14 = await GetValueAsync(sqlConnectionString, (short)424, UserId, cn),
                H_SerType15 = await GetValueAsync(sqlConnectionString, (short)425, UserId, cn),
                H_SerType16 = await GetValueAsync(sqlConnectionString, (short)426, UserId, cn),
                H_SerType17 = await GetValueAsync(sqlConnectionString, (short)427, UserId, cn),
                H_SerType18 = await GetValueAsync(sqlConnectionString, (short)428, UserId, cn),
                H_SerType19 = await GetValueAsync(sqlConnectionString, (short)429, UserId, cn),
                H_SerType20 = await GetValueAsync(sqlConnectionString, (short)430, UserId, cn),
                H_SerType21 = await GetValueAsync(sqlConnectionString, (short)431, UserId, cn),
                H_SerType22 = await GetValueAsync(sqlConnectionString, (short)432, UserId, cn),
                H_SerType23 = await GetValueAsync(sqlConnectionString, (short)433, UserId, cn),
                H_SerType24 = await GetValueAsync(sqlConnectionString, (short)434, UserId, cn),
                H_SerType25 = await GetValueAsync(sqlConnectionString, (short)435, UserId, cn),
                H_SerType26 = await GetValueAsync(sqlConnectionString, (short)436, UserId, cn),
                H_SerType27 = await GetValueAsync(sqlConnectionString, (short)437, UserId, cn),
                H_SerType28 = await GetValueAsync(sqlConnectionString, (short)438, UserId, cn),
            };

            ret.BardashtAccess = new BardashtAccess
            {
                BardValue = await GetValueAsync(sqlConnectionString, (short)439, UserId, cn),
                GheymatValue = await GetValueAsync(sqlConnectionString, (short)440, UserId, cn),
                TafsilyValue = await GetValueAsync(sqlConnectionString, (short)441, UserId, cn),
                CodeHesabValue = await GetValueAsync(sqlConnectionString, (short)442, UserId, cn),
                DescValue = await GetValueAsync(sqlConnectionString, (short)443, UserId, cn),
                VazaiatValue = await GetValueAsync(sqlConnectionString, (short)444, UserId, cn),
                WasBuyValue = await GetValueAsync(sqlConnectionString, (short)445, UserId, cn),
                WasSellValue = await GetValueAsync(sqlConnectionString, (short)446, UserId, cn),
            };

            ret.CheckAccess = new CheckAccess
            {
                CheckSerDaryoft = await GetValueAsync(sqlConnectionString, (short)447, UserId, cn),
                CheckSerPardakht = await GetValueAsync(sqlConnectionString, (short)448, UserId, cn),
            };

            ret.ResidAccess = new ResidAccess
            {
                MasarifRes = await GetValueAsync(sqlConnectionString, (short)449, UserId, cn),
                MasarifSw = await GetValueAsync(sqlConnectionString, (short)450, UserId, cn),
            };

            ret.ReportsAccess = new ReportsAccess
            {
                RPT = await GetValueAsync(sqlConnectionString, (short)451, UserId, cn),
                RPT_2 = await GetValueAsync(sqlConnectionString, (short)452, UserId, cn),
            };

            ret.EmkanatAccess = new EmkanatAccess
            {
                ROwner = await GetValueAsync(sqlConnectionString, (short)453, UserId, cn),
                RWendow = await GetValueAsync(sqlConnectionString, (short)454, UserId, cn),
                RWriteTax = await GetValueAsync(sqlConnectionString, (short)455, UserId, cn),
            };

            ret.ToolsAccess = new ToolsAccess
            {
                PishFactorA = await GetValueAsync(sqlConnectionString, (short)456, UserId, cn),
                AddonsA = await GetValueAsync(sqlConnectionString, (short)457, UserId, cn),
                OptionSanadA = await GetValueAsync(sqlConnectionString, (short)458, UserId, cn),
                GetPandelA = await GetValueAsync(sqlConnectionString, (short)459, UserId, cn),
                AddArchiveA = await GetValueAsync(sqlConnectionString, (short)460, UserId, cn),
                BackToArchiveA = await GetValueAsync(sqlConnectionString, (short)461, UserId, cn),
                PrintSanadA = await GetValueAsync(sqlConnectionString, (short)462, UserId, cn),
                ActiveBankService = await GetValueAsync(sqlConnectionString, (short)463, UserId, cn),
                ActiveOtherService = await GetValueAsync(sqlConnectionString, (short)464, UserId, cn),
                ActiveHazineService = await GetValueAsync(sqlConnectionString, (short)465, UserId, cn),
                ActiveZaratsoodService = await GetValueAsync(sqlConnectionString, (short)466, UserId, cn),
                ActiveCheck = await GetValueAsync(sqlConnectionString, (short)467, UserId, cn),
            };

            ret.ZayeatAccess = new ZayeatAccess
            {
                Ztoolid = await GetValueAsync(sqlConnectionString, (short)468, UserId, cn),
                Zworker = await GetValueAsync(sqlConnectionString, (short)469, UserId, cn),
                Zwages = await GetValueAsync(sqlConnectionString, (short)470, UserId, cn),
                ZwagesCalc = await GetValueAsync(sqlConnectionString, (short)471, UserId, cn),
            };

            ret.HavaleBeyneAnbarAccess = new HavaleBeyneAnbarAccess
            {
                /*بدون تعریف دسترسی*/
            };

            ret.HesabAccess = new HesabAccess
            {
                /*بدون تعریف دسترسی*/
            };
            ret.DasteCheckAccess = new DasteCheckAccess
            {
                /*بدون تعریف دسترسی*/
            };

            ret.AghsatAccess = new AghsatAccess
            {
                Aghsat1 = await GetValueAsync(sqlConnectionString, (short)472, UserId, cn),
                Aghsat2 = await GetValueAsync(sqlConnectionString, (short)473, UserId, cn),
            };
            ret.PayamakAccess = new PayamakAccess
            {
                PayamDarDast = await GetValueAsync(sqlConnectionString, (short)474, UserId, cn),
                Mobile = await GetValueAsync(sqlConnectionString, (short)475, UserId, cn),
            };

            ret.AnbarGardaniAccess = new AnbarGardaniAccess
            {
                AllAccess = await GetValueAsync(sqlConnectionString, (short)476, UserId, cn),
                NoeEsnad = await GetValueAsync(sqlConnectionString, (short)477, UserId, cn),
                ShomareTafsely = await GetValueAsync(sqlConnectionString, (short)478, UserId, cn),
                TedadJoz = await GetValueAsync(sqlConnectionString, (short)479, UserId, cn),
                QeymatManeTalafi = await GetValueAsync(sqlConnectionString, (short)480, UserId, cn),
                Radif = await GetValueAsync(sqlConnectionString, (short)481, UserId, cn),
                ShomareSanad = await GetValueAsync(sqlConnectionString, (short)482, UserId, cn),
                TarikhSanad = await GetValueAsync(sqlConnectionString, (short)483, UserId, cn),
                Mojudi = await GetValueAsync(sqlConnectionString, (short)484, UserId, cn),
                ModiryatMojodi = await GetValueAsync(sqlConnectionString, (short)485, UserId, cn),
                ModiryatMojodiType = await GetValueAsync(sqlConnectionString, (short)486, UserId, cn),
                CloseFactor = await GetValueAsync(sqlConnectionString, (short)487, UserId, cn),
                PishfakturVosol = await GetValueAsync(sqlConnectionString, (short)488, UserId, cn),
                AmaniShomareSanad = await GetValueAsync(sqlConnectionString, (short)489, UserId, cn),
                Precision = await GetValueAsync(sqlConnectionString, (short)490, UserId, cn),
            };

            ret.AmaniVaredeAccess = new AmaniVaredeAccess
            {
                CodeMahsol = await GetValueAsync(sqlConnectionString, (short)491, UserId, cn),
                NameMahsol = await GetValueAsync(sqlConnectionString, (short)492, UserId, cn),
                TedadMahsol = await GetValueAsync(sqlConnectionString, (short)493, UserId, cn),
                TedadGheymat = await GetValueAsync(sqlConnectionString, (short)494, UserId, cn),
                GheymatMahsol = await GetValueAsync(sqlConnectionString, (short)495, UserId, cn),
                CodeMoshtari = await GetValueAsync(sqlConnectionString, (short)496, UserId, cn),
                CodeGharardad = await GetValueAsync(sqlConnectionString, (short)497, UserId, cn),
                GheymatPoolMahsol = await GetValueAsync(sqlConnectionString, (short)498, UserId, cn),
                ModiryatMojodi = await GetValueAsync(sqlConnectionString, (short)499, UserId, cn),
                ModiryatMojodiType = await GetValueAsync(sqlConnectionString, (short)500, UserId, cn),
                CloseFactor = await GetValueAsync(sqlConnectionString, (short)501, UserId, cn),
                PishfacturVosol = await GetValueAsync(sqlConnectionString, (short)502, UserId, cn),
                NameNoeKharid = await GetValueAsync(sqlConnectionString, (short)503, UserId, cn),
                NameTamin = await GetValueAsync(sqlConnectionString, (short)504, UserId, cn),
                ShomareSanad = await GetValueAsync(sqlConnectionString, (short)505, UserId, cn),
                TarikhSanad = await GetValueAsync(sqlConnectionString, (short)506, UserId, cn),
            };

            ret.AmaniSadereAccess = new AmaniSadereAccess
            {
                CodeMahsol = await GetValueAsync(sqlConnectionString, (short)507, UserId, cn),
                NameMahsol = await GetValueAsync(sqlConnectionString, (short)508, UserId, cn),
                TedadMahsol = await GetValueAsync(sqlConnectionString, (short)509, UserId, cn),
                TedadGheymat = await GetValueAsync(sqlConnectionString, (short)510, UserId, cn),
                GheymatMahsol = await GetValueAsync(sqlConnectionString, (short)511, UserId, cn),
                CodeMoshtari = await GetValueAsync(sqlConnectionString, (short)512, UserId, cn),
                CodeGharardad = await GetValueAsync(sqlConnectionString, (short)513, UserId, cn),
                GheymatPoolMahsol = await GetValueAsync(sqlConnectionString, (short)514, UserId, cn),
                ModiryatMojodi = await GetValueAsync(sqlConnectionString, (short)515, UserId, cn),
                ModiryatMojodiType = await GetValueAsync(sqlConnectionString, (short)516, UserId, cn),
                CloseFactor = await GetValueAsync(sqlConnectionString, (short)517, UserId, cn),
                PishfacturVosol = await GetValueAsync(sqlConnectionString, (short)518, UserId, cn),
                NameNoeKharid = await GetValueAsync(sqlConnectionString, (short)519, UserId, cn),
                NameTamin = await GetValueAsync(sqlConnectionString, (short)520, UserId, cn),
                ShomareSanad = await GetValueAsync(sqlConnectionString, (short)521, UserId, cn),
                TarikhSanad = await GetValueAsync(sqlConnectionString, (short)522, UserId, cn),
            };

            ret.ForoshgahInternetiAccess = new ForoshgahInternetiAccess
            {
                C_Name = await GetValueAsync(sqlConnectionString, (short)523, UserId, cn),
                C_Tel = await GetValueAsync(sqlConnectionString, (short)524, UserId, cn),
                C_Address = await GetValueAsync(sqlConnectionString, (short)525, UserId, cn),
                E_mail = await GetValueAsync(sqlConnectionString, (short)526, UserId, cn),
                User_Name = await GetValueAsync(sqlConnectionString, (short)527, UserId, cn),
            };
#endif
            return ret;
        }

        public static string AcessName(short S, short UserId)
        {
            try
            {
                return "A_" + S.ToString() + "_U" + UserId.ToString();
            }
            catch (Exception e)
            {
                Log.Error(e,"");
                return "";
            }
        }

        public static async Task<bool> GetValueAsync(string sqlConnectionString, short S, short UserId, SqlConnection cn)
        {
            try
            {
                return await GetBoolValueAsync(UserAccess.AcessName(S, UserId), false, cn, sqlConnectionString);
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                return false;
            }
        }
        public static async Task<double> GetDoubleValueAsync(string sqlConnectionString, SqlConnection cn , string propertyName, double def = 0)
        {
            try
            {
                string s = await RetriveFromDataBaseAsync(sqlConnectionString, propertyName, cn);
                if (s == null || string.IsNullOrEmpty(s))
                {
                    return def;
                }
                return Utilities.ParseToDouble(s, def, 3);
            }
            catch (Exception e)
            {
                Log.Error(e,"");
            }
            return def;
        }
        public static async Task<decimal> GetDecimalValueAsync(string sqlConnectionString, SqlConnection cn, string propertyName, decimal def = 0m)
        {
            try
            {
                string s = await RetriveFromDataBaseAsync(sqlConnectionString, propertyName, cn);
                if (s == null || string.IsNullOrEmpty(s))
                {
                    return def;
                }
                return Utilities.ParseToDecimal(s, def, 0);
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
            return def;
        }
        public static async Task<int> GetIntValueAsync(string sqlConnectionString, SqlConnection cn, string propertyName, int def = 0)
        {
            try
            {
                string s = await RetriveFromDataBaseAsync(sqlConnectionString, propertyName, cn);
                if (s == null || string.IsNullOrEmpty(s))
                {
                    return def;
                }
                return Utilities.ParseToInt(s, def);
            }
            catch (Exception e)
            {
                Log.Error(e,"");
            }
            return def;
        }
        public static async Task<float> GetFloatValueAsync(string sqlConnectionString, SqlConnection cn, string propertyName, float def = 0f)
        {
            try
            {
                string s =await RetriveFromDataBaseAsync(sqlConnectionString, propertyName, cn); 
                if (s == null || string.IsNullOrEmpty(s))
                {
                    return def;
                }
                return Utilities.ParseTofloat(s, def, 3);
            }
            catch (Exception e)
            {
                Log.Error(e,"");
            }
            return def;
        }
        public static async Task<short> GetShortValueAsync(string sqlConnectionString, SqlConnection cn, string propertyName, short def = 0)
        {
            try
            {
                string s = await RetriveFromDataBaseAsync(sqlConnectionString, propertyName, cn);
                if (s == null || string.IsNullOrEmpty(s))
                {
                    return def;
                }
                return Utilities.ParseToShort(s, def);
            }
            catch (Exception e)
            {
                Log.Error(e,"");
            }
            return def;
        }
        public static async Task<DateTime> GetDateTimeValueAsync(string sqlConnectionString, SqlConnection cn, string propertyName, DateTime def)
        {
            try
            {
                string s =await RetriveFromDataBaseAsync(sqlConnectionString, propertyName, cn);
                if (s == null || string.IsNullOrEmpty(s))
                {
                    return def;
                }
                return Utilities.ParseToDate(s, def);
            }
            catch (Exception e)
            {
                Log.Error(e,"");
            }
            return def;
        }
        public static async Task<bool> GetBoolValueAsync(string PropertyName, bool def, SqlConnection cn,string sqlConnectionString)
        {
            try
            {
                string s = await RetriveFromDataBaseAsync(sqlConnectionString,PropertyName,cn);
                if (s == null)
                {
                    return def;
                }
                if (s.Trim() == "")
                {
                    return def;
                }
                bool isOk = def;
                if (bool.TryParse(s, out isOk))
                {
                    return isOk;
                }
                return def;
            }
            catch (Exception e)
            {
                Log.Error(e,"");
                return def;
            }
        }
        public static Task<bool> GetBoolValueAsync(string sqlConnectionString, SqlConnection cn, string propertyName, bool def = false)
        {
            return GetBoolValueAsync(propertyName, def, cn, sqlConnectionString); 
        }
        static async Task<string> RetriveFromDataBaseAsync(string sqlConnectionString, string Name, SqlConnection cn)
        {
            try
            {
                
                var hasTable =await SqlServerTableInformation.GetAllAsync(sqlConnectionString, new[] { "ApllicationSettings" });
                if (!(hasTable?.Any() ?? false))
                    return null;
                string ret = "";
                Name = Name.ToLower().Trim();

                using (SqlCommand cmd = new SqlCommand("select val from ApllicationSettings where name=@Name", cn))
                {
                    cmd.Parameters.AddWithValue("@Name", Name);
                    cmd.CommandType = System.Data.CommandType.Text;
                    using (SqlDataReader dr = await cmd.ExecuteReaderAsync())
                    {
    
                        if (await dr.ReadAsync())
                        {
                            ret = dr.GetString(0).ToString();
                        }
                        dr.Close();
                        return ret;
                    }
                }
            }
            catch (Exception e)
            {
                Log.Error(e,"");
                return "";
            }
        }
        public static Task<string> GetStringValueAsync(string sqlConnectionString, SqlConnection cn, string propertyName)
        {
            return RetriveFromDataBaseAsync(sqlConnectionString, propertyName, cn);
        }

    }
}
