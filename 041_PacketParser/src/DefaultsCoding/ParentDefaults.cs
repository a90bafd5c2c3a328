/*
 * Gathers fixed ids that the default company data is built on. Six instance groups are exposed as
 * static properties. Nested static classes hold Guid fields for general, ledger and detail
 * accounts, for detail-account groups and for the start of the task chain. Nothing here reads or
 * writes storage. Each Guid is parsed once, when its class is initialized, and callers then
 * compare against those values.
 */
using System;

namespace PacketParser.DefaultsCoding
{
    /// <summary>
    /// Fixed ids of the records every new company starts with. The instance groups share one
    /// object each, so a value overwritten through them is seen by every caller; the coding
    /// classes hold read-only ids. Each id is stable: the same name always yields the same Guid.
    /// </summary>
    public static class ParentDefaults
    {
        /// <summary>
        /// A get-only auto-property, so the instance is created once by ParentDefaults' type
        /// initializer and can never be swapped for another. Only its own members can change, and
        /// such a change lasts for the life of the process. The runtime runs the type initializer
        /// once, even when several threads touch ParentDefaults first at the same moment.
        /// </summary>
        public static HesabDefault HesabDefault { get; } = new HesabDefault();
        /// <summary>
        /// The six property initializers run in declaration order and do not depend on one another,
        /// so reordering these lines changes nothing.
        /// </summary>
        public static PriceDefaults PriceLevel { get; } = new PriceDefaults();
        public static CustomerRoleDefaults CustomerRole { get; } = new CustomerRoleDefaults();
        public static HesabTypeDefults HesabTypeGuids { get; } = new HesabTypeDefults();
        public static HesabGroupDefaults HesabGroupGuids { get; } = new HesabGroupDefaults();
        public static ProductDefault ProductGuids { get; } = new ProductDefault();

        /// <summary>
        /// General (Kol) accounts of the default chart of accounts.
        /// </summary>
        public static class KolCoding
        {
            /// <summary>
            /// KolCoding is a separate type with its own type initializer, so reading one of these
            /// ids does not create the six instance groups above. Each field is a static readonly
            /// Guid, and Guid is a value type, so neither the field nor its value can change after
            /// initialization.
            /// </summary>
            public static readonly Guid ClsKol6 = Guid.Parse("45835869-9f04-5e37-a544-c4191251b8c6");
            /// <summary>
            /// If any literal in this class failed to parse, Guid.Parse would throw inside the type
            /// initializer. The first read of any field in the class would then fail with
            /// TypeInitializationException, and so would every later read, not only the read of the
            /// broken field.
            /// </summary>
            public static readonly Guid ClsKol8 = Guid.Parse("d7282ba7-39eb-5152-99f6-3c07d51b3690");
            public static readonly Guid ClsKol14 = Guid.Parse("13930177-9c64-5e1f-84fe-3dc4ba584fd0");
            public static readonly Guid ClsKol18 = Guid.Parse("cb666925-a903-556f-81dc-59aa411d73ed");
            public static readonly Guid ClsKol19 = Guid.Parse("8631ae00-7902-5ec8-8c0d-4517e8e38208");
            public static readonly Guid ClsKol36 = Guid.Parse("e613ea43-3db7-5c55-9ee8-c3519c688d84");
            public static readonly Guid ClsKol39 = Guid.Parse("e0dabc80-6756-5aa2-9e62-06c190bf184d");
            /// <summary>
            /// Rows created with these ids keep the values, so altering a literal here leaves those
            /// rows unmatched. A new account needs a new field and a new, distinct id.
            /// </summary>
            public static readonly Guid ClsKol3108 = Guid.Parse("0af2f9d7-a98f-5714-bbce-8e7e3419d7f8");
            public static readonly Guid ClsKol29778 = Guid.Parse("8565985a-5dc2-5ced-bb48-b3428330b35e");
            public static readonly Guid ClsKol29779 = Guid.Parse("069cfb1d-efd7-537a-b59d-c167f0f69f4d");
            public static readonly Guid ClsKol29781 = Guid.Parse("d90200e9-2761-5b97-96ba-ee6c8d13fb46");
            public static readonly Guid ClsKol29793 = Guid.Parse("0cbfab03-5ca1-5c4f-8a48-7caf367e75f8");
            public static readonly Guid ClsKol29795 = Guid.Parse("6c43cea7-4d37-53f8-ad78-1b6d2e19b287");
            public static readonly Guid ClsKol29797 = Guid.Parse("eacb57df-f477-560d-ab05-477bd1103340");
            public static readonly Guid ClsKol29800 = Guid.Parse("e91eeaa6-4cc0-5f2a-ab6b-9c84207473df");
            public static readonly Guid ClsKol29806 = Guid.Parse("dfef3c3e-f7ee-527a-aeec-3357f3b1186e");
            public static readonly Guid ClsKol29808 = Guid.Parse("ab2e738d-9da6-5d5a-9ed1-b6b005a93cc8");
            public static readonly Guid ClsKol29812 = Guid.Parse("301ee900-7a91-5d4d-a81b-bc924370551f");
            public static readonly Guid ClsKol29814 = Guid.Parse("13030c45-a1fd-5d39-8c7a-bf921f95004b");
            public static readonly Guid ClsKol29817 = Guid.Parse("34c46fe2-ebf7-5fbe-8206-b40ac9c32644");
            public static readonly Guid ClsKol29819 = Guid.Parse("7254c78c-56fd-503a-bbe9-2e8df47e9f88");
            public static readonly Guid ClsKol29821 = Guid.Parse("f6702e98-c6c7-50cc-bcc7-8f9acbea5ccf");
            public static readonly Guid ClsKol29825 = Guid.Parse("c914629a-17f5-5b75-9784-9a3c2600099d");
            public static readonly Guid ClsKol29828 = Guid.Parse("35aa17c7-bed1-5a36-b4b0-9e802f618342");
            public static readonly Guid ClsKol29831 = Guid.Parse("d682499a-7cea-5fb4-97fe-a5f19bb5960e");
            public static readonly Guid ClsKol29833 = Guid.Parse("97062597-8975-5456-b5c3-28839e7bf808");
            public static readonly Guid ClsKol29836 = Guid.Parse("4b29d36b-601e-5ddc-b57b-dce22fa8caca");
            public static readonly Guid ClsKol29840 = Guid.Parse("ce32d648-c2db-5967-8dd9-76cb29d1d686");
            public static readonly Guid ClsKol29856 = Guid.Parse("64fa94a5-6c7e-5595-9351-70ca68582ba5");
            public static readonly Guid ClsKol29857 = Guid.Parse("8ba41c37-a647-5746-abae-fdc752400280");
            public static readonly Guid ClsKol29863 = Guid.Parse("1c86d332-0e84-544d-ae1a-648051cadb20");
            public static readonly Guid ClsKol29873 = Guid.Parse("9ccb3054-d5b3-5115-83a2-76876903e912");
            public static readonly Guid ClsKol29874 = Guid.Parse("0f7e7d5b-df0a-518e-862e-d793946d92b2");
            public static readonly Guid ClsKol29878 = Guid.Parse("50a843da-dfdb-5f52-93b4-49e91d32a826");
            public static readonly Guid ClsKol29885 = Guid.Parse("fe3479ce-0f00-5846-9765-b53d65f2b248");
            public static readonly Guid ClsKol29901 = Guid.Parse("0e942808-677b-51a6-8d91-d2126d84fae4");
            public static readonly Guid ClsKol29909 = Guid.Parse("d2ff9849-e5d9-5a5a-9ce1-73397583867b");
            public static readonly Guid ClsKol29954 = Guid.Parse("0981c975-1c62-59b4-9ea4-076a358d3448");
            public static readonly Guid ClsKol29958 = Guid.Parse("7c95268c-0916-5ac8-a85c-ca4bf07cffe9");
            public static readonly Guid ClsKol29961 = Guid.Parse("304a8ec5-0238-58bd-a0d2-0b90f2f0a3b9");
            public static readonly Guid ClsKol29970 = Guid.Parse("703b3199-6939-5c9a-b518-882701e7b510");
            public static readonly Guid ClsKol29974 = Guid.Parse("f51ddafa-f410-5011-8cbd-49e0ab4efe82");
            public static readonly Guid ClsKol29983 = Guid.Parse("d68a76c1-5490-5468-b49f-bdecb6655b7d");
            public static readonly Guid ClsKol29991 = Guid.Parse("6b70fc29-7e05-5f63-b9c7-e60ce76b4d13");
            public static readonly Guid ClsKol29998 = Guid.Parse("d8124223-125c-53b5-b9f2-aeb6193e76e6");
            /// <summary>
            /// No code here uses the numeric suffix in these names; only the Guid value identifies
            /// the account. The fields are listed by ascending suffix, but that order has no
            /// effect, since no initializer reads another field.
            /// </summary>
            public static readonly Guid ClsKol29999 = Guid.Parse("1058c1de-818d-5442-a02a-a830fb9434b5");
        }

        /// <summary>
        /// Ledger (Moein) accounts of the default chart of accounts.
        /// </summary>
        public static class MoeinCoding
        {
            /// <summary>
            /// MoeinCoding has its own type initializer, separate from KolCoding's. Guid.Parse
            /// accepts hex digits in either case, so only the digits themselves matter. Changing
            /// the case of a literal would keep the value, while changing a digit makes it a
            /// different id.
            /// </summary>
            public static readonly Guid CLSMoein1 = Guid.Parse("acf776ed-4fb5-59dd-a6ba-3190ad2b2d83");
            public static readonly Guid CLSMoein2 = Guid.Parse("d33a44a0-2a37-55ad-b0b8-71c97eaa8281");
            public static readonly Guid CLSMoein3 = Guid.Parse("f919bba2-a8b4-500f-8a99-6f6f2a9a4c65");
            public static readonly Guid CLSMoein4 = Guid.Parse("2ae50620-0617-552f-a65a-7147534af4ad");
            public static readonly Guid CLSMoein5 = Guid.Parse("385bdb5f-320b-5a8e-9cae-01384cf37800");
            public static readonly Guid CLSMoein7 = Guid.Parse("4b8f77de-159b-526f-9f12-1dec8367097f");
            public static readonly Guid CLSMoein9 = Guid.Parse("d7f9df84-1879-52b6-bb97-1d3397f09a57");
            public static readonly Guid CLSMoein10 = Guid.Parse("3b469db9-ea66-5143-848e-1f66f536a5ed");
            public static readonly Guid CLSMoein11 = Guid.Parse("6e0aa754-0461-560f-8ace-6deda56c3302");
            public static readonly Guid CLSMoein15 = Guid.Parse("feaca532-a805-5149-8b6c-1664323e0e29");
            public static readonly Guid CLSMoein16 = Guid.Parse("32a9c73e-3fbe-5dc9-9072-08bd85d48b7b");
            public static readonly Guid CLSMoein17 = Guid.Parse("05120a07-f61b-59a8-8bc5-c3f431484e41");
            public static readonly Guid CLSMoein20 = Guid.Parse("b555f0c2-f6bd-54dc-82da-6818d5f62859");
            public static readonly Guid CLSMoein21 = Guid.Parse("83484352-0293-528c-a945-1fea54774e0b");
            public static readonly Guid CLSMoein23 = Guid.Parse("68d9b9bc-e427-508b-9138-1fc91d87a66f");
            public static readonly Guid CLSMoein24 = Guid.Parse("339ed712-c265-534e-9b03-c33e8bf1de6b");
            public static readonly Guid CLSMoein25 = Guid.Parse("65408854-e17e-5a69-8603-dddda18c146c");
            public static readonly Guid CLSMoein26 = Guid.Parse("e66036b6-0835-5097-9d59-5a5d8bfaeaa9");
            public static readonly Guid CLSMoein27 = Guid.Parse("8e21a385-3d8d-5ee1-94f3-2807ddac61a1");
            public static readonly Guid CLSMoein28 = Guid.Parse("e19b363e-115e-553e-be0f-e70d49052bac");
            public static readonly Guid CLSMoein29 = Guid.Parse("7030e20f-71b3-5cff-bafc-2891dd2ab451");
            public static readonly Guid CLSMoein30 = Guid.Parse("0195d360-9547-5b9b-916f-69b8b54db442");
            public static readonly Guid CLSMoein31 = Guid.Parse("36c57ac3-4b00-5680-9016-1c1d8ebbfdd2");
            public static readonly Guid CLSMoein32 = Guid.Parse("d9a9c27a-95ba-5c14-a8ad-0d06d0d118d3");
            public static readonly Guid CLSMoein33 = Guid.Parse("e60f9a98-dfe3-5504-81bb-74fe4d720ce5");
            public static readonly Guid CLSMoein34 = Guid.Parse("4fadec63-ffc1-5ca1-ac15-66cef7c08047");
            public static readonly Guid CLSMoein35 = Guid.Parse("37f90b2b-f966-52a9-880f-9960f307a74b");
            public static readonly Guid CLSMoein37 = Guid.Parse("584d0eaa-d28d-5005-8693-33d07e487292");
            public static readonly Guid CLSMoein38 = Guid.Parse("97bb872e-7ca2-56fc-9f8d-e020dc8955d4");
            public static readonly Guid CLSMoein40 = Guid.Parse("b1a6d724-64f8-5fb7-aec8-de1d0cde11df");
            public static readonly Guid CLSMoein42 = Guid.Parse("7dc5a8c6-1a2d-5ef0-bc08-7d02a7fb7868");
            public static readonly Guid CLSMoein43 = Guid.Parse("78cc8e43-db6f-52b8-83e9-734bc42e249a");
            public static readonly Guid CLSMoein48 = Guid.Parse("92caca4d-17c6-5384-80df-18c3459cb161");
            public static readonly Guid CLSMoein49 = Guid.Parse("355c019b-b3e6-5486-8c7c-d9c4b66632b4");
            public static readonly Guid CLSMoein50 = Guid.Parse("a0720392-82ee-59c7-87f6-995e044f3a4a");
            public static readonly Guid CLSMoein51 = Guid.Parse("59b886cc-feec-59b3-b3ac-f084696b0c6c");
            /// <summary>
            /// The suffixes here are not contiguous; a missing number simply has no field, and
            /// nothing here depends on the numbers running in sequence.
            /// </summary>
            public static readonly Guid CLSMoein128 = Guid.Parse("9bb58f31-fcd4-5db0-b3ce-36f66b7cce95");
            public static readonly Guid CLSMoein130 = Guid.Parse("1d4af796-5489-5b1b-9fff-0693ee4464b8");
            public static readonly Guid CLSMoein29776 = Guid.Parse("4a412cd6-abf9-56b5-9894-424646a70512");
            public static readonly Guid CLSMoein29777 = Guid.Parse("8bb1b20a-f302-54c5-bb78-a60a1def83a1");
            public static readonly Guid CLSMoein29780 = Guid.Parse("5e2d272b-43b7-5020-9588-fbd05e2f61e8");
            public static readonly Guid CLSMoein29782 = Guid.Parse("2f20850d-37e9-504a-9600-893f82261dfe");
            public static readonly Guid CLSMoein29783 = Guid.Parse("e93b9848-27b2-59c3-98b7-7045e850639a");
            public static readonly Guid CLSMoein29794 = Guid.Parse("8cf84b0c-e09d-558e-8201-fd28dbb240d6");
            public static readonly Guid CLSMoein29796 = Guid.Parse("67863f6e-40db-5ff6-b813-ff22db2558c9");
            public static readonly Guid CLSMoein29798 = Guid.Parse("a1ffb5ce-d01a-5854-be6c-4fe33f142298");
            public static readonly Guid CLSMoein29799 = Guid.Parse("3277b8c0-bf36-56fb-9193-4ae027301fb8");
            public static readonly Guid CLSMoein29801 = Guid.Parse("52d19c46-30fe-5ba4-86ae-6512fe926930");
            public static readonly Guid CLSMoein29802 = Guid.Parse("8aa1bce7-01d6-5077-87fa-c8451a2ba950");
            public static readonly Guid CLSMoein29803 = Guid.Parse("dee804a0-53cb-5cb1-ad1d-98288d543c60");
            public static readonly Guid CLSMoein29804 = Guid.Parse("f745fc93-e613-5fbf-9835-178728a22770");
            public static readonly Guid CLSMoein29805 = Guid.Parse("2eb65440-3931-55be-88b4-890cf2a52212");
            public static readonly Guid CLSMoein29807 = Guid.Parse("4d643017-9c6f-5e9b-a417-32e98077de38");
            public static readonly Guid CLSMoein29809 = Guid.Parse("14b8c7c4-394a-5cfe-a2cb-7351e1b69918");
            public static readonly Guid CLSMoein29810 = Guid.Parse("6e175cf8-ea56-5c00-a7e2-1f0c0492dfc2");
            public static readonly Guid CLSMoein29811 = Guid.Parse("ed491825-e1d7-509b-a967-d7f14c3bdd2d");
            public static readonly Guid CLSMoein29813 = Guid.Parse("8f0d169f-c32e-5d99-8bba-1af775504cdc");
            public static readonly Guid CLSMoein29815 = Guid.Parse("992cb8c6-562d-52ab-8b29-6267c643dfd8");
            public static readonly Guid CLSMoein29816 = Guid.Parse("97b78679-992c-5711-9d1e-17f986ce75a1");
            public static readonly Guid CLSMoein29818 = Guid.Parse("7b4e444c-73cf-5437-bb7a-15e86c724c71");
            public static readonly Guid CLSMoein29820 = Guid.Parse("43d5680a-8f49-5b22-b16f-88175bee0bd8");
            public static readonly Guid CLSMoein29822 = Guid.Parse("92dd6d82-7942-5c1b-a0da-eb1240baad6f");
            public static readonly Guid CLSMoein29823 = Guid.Parse("a9871818-7a12-56bf-ba47-0cecd5c85d9e");
            public static readonly Guid CLSMoein29824 = Guid.Parse("4116f25c-abeb-58d8-bd83-ef1636768543");
            public static readonly Guid CLSMoein29826 = Guid.Parse("2160a013-b001-56bf-aac3-1d318989e149");
            public static readonly Guid CLSMoein29827 = Guid.Parse("fecd7e89-60db-5af6-b5d0-c9b6723e5985");
            public static readonly Guid CLSMoein29829 = Guid.Parse("fe3f0c4b-b4f6-5ae1-9cd8-c5a72896c172");
            public static readonly Guid CLSMoein29830 = Guid.Parse("4a677c13-08bf-5813-a074-a60af08b0aa9");
            public static readonly Guid CLSMoein29832 = Guid.Parse("e76b717c-dfa4-5b3c-a9c5-3a3b03d36584");
            public static readonly Guid CLSMoein29834 = Guid.Parse("2634d1da-9203-5f08-9bb0-5358178c71a0");
            public static readonly Guid CLSMoein29835 = Guid.Parse("05c9d04f-9478-5cf4-b751-0888cfc1e783");
            public static readonly Guid CLSMoein29837 = Guid.Parse("b15529ec-19dd-5eb8-85b8-35ddb1a452cd");
            public static readonly Guid CLSMoein29838 = Guid.Parse("cbcbd6f1-7423-5903-ad42-d78f915c1646");
            public static readonly Guid CLSMoein29839 = Guid.Parse("f138f353-2511-526c-a1e0-414627e6ee2f");
            public static readonly Guid CLSMoein29841 = Guid.Parse("c49b0004-520e-5b98-988e-a1c7bb506141");
            public static readonly Guid CLSMoein29842 = Guid.Parse("60ac89b0-d1f7-586e-8c73-774867c25f40");
            public static readonly Guid CLSMoein29843 = Guid.Parse("02e555bc-6391-555d-9ab8-8947fb1fce80");
            public static readonly Guid CLSMoein29844 = Guid.Parse("3fd411d5-e6ce-5a2e-ae01-33861e225973");
            public static readonly Guid CLSMoein29845 = Guid.Parse("c4ed40d9-30da-5e9c-8256-6e6ac8dc131b");
            public static readonly Guid CLSMoein29846 = Guid.Parse("6af010af-20a9-5544-92f4-3e1377646f93");
            public static readonly Guid CLSMoein29847 = Guid.Parse("88adac6a-cb82-54d7-98c5-dacda5992f18");
            public static readonly Guid CLSMoein29848 = Guid.Parse("712b926e-eeb9-5de0-b01d-db9e54846c38");
            public static readonly Guid CLSMoein29849 = Guid.Parse("7bce3ed6-74df-5397-943b-f4d5c21ef38c");
            public static readonly Guid CLSMoein29850 = Guid.Parse("bf1dd574-44cf-5a91-ab6b-aff49fddeca0");
            public static readonly Guid CLSMoein29851 = Guid.Parse("86ca3b91-4c72-551d-b82e-132c1edac0d1");
            public static readonly Guid CLSMoein29852 = Guid.Parse("8ad3a5f5-059d-509a-bdb9-010908100536");
            public static readonly Guid CLSMoein29853 = Guid.Parse("1416570f-9cb9-5b67-a5ae-49806c77fb0d");
            public static readonly Guid CLSMoein29854 = Guid.Parse("2e61ff7a-40b7-50d2-b8b9-3c83ef4495d6");
            public static readonly Guid CLSMoein29855 = Guid.Parse("ad80f4f6-4850-5da3-a419-0f0139cc323d");
            public static readonly Guid CLSMoein29858 = Guid.Parse("2340b723-2675-5b21-8c0a-afcd606f0f7f");
            public static readonly Guid CLSMoein29859 = Guid.Parse("14bcca9f-ff19-536f-95ee-c80d80e8d186");
            public static readonly Guid CLSMoein29860 = Guid.Parse("136f170c-b779-5fe3-ac06-c36143bd98da");
            public static readonly Guid CLSMoein29861 = Guid.Parse("c5c3a257-43df-566e-b3ef-e3524ea85ca6");
            public static readonly Guid CLSMoein29865 = Guid.Parse("8c1400eb-ce57-5eee-8e52-8e4d803a6c4c");
            public static readonly Guid CLSMoein29866 = Guid.Parse("4a256877-f8af-59d9-8f0a-98258e7fe723");
            public static readonly Guid CLSMoein29867 = Guid.Parse("857c9cd1-cda2-589c-b2ed-f4274d41b6b3");
            public static readonly Guid CLSMoein29868 = Guid.Parse("a2bea798-34c6-5cc0-9c76-3ccc4b89f59e");
            public static readonly Guid CLSMoein29869 = Guid.Parse("ec77579e-3e46-5d1b-abd6-28419078fc36");
            public static readonly Guid CLSMoein29870 = Guid.Parse("b19ac071-51a4-504a-9ff2-25fc546a783a");
            public static readonly Guid CLSMoein29871 = Guid.Parse("e594800c-64b5-5465-91ee-75554aede60c");
            public static readonly Guid CLSMoein29872 = Guid.Parse("4aa57942-4a70-54b5-965f-9c8328cd4f83");
            public static readonly Guid CLSMoein29875 = Guid.Parse("d5e5c562-deb8-5c97-a708-627468314eb2");
            public static readonly Guid CLSMoein29876 = Guid.Parse("0e6e9115-c66b-54ab-bb13-13457dd29101");
            public static readonly Guid CLSMoein29877 = Guid.Parse("37ad7d50-f751-5352-bd0f-79255b733d4e");
            public static readonly Guid CLSMoein29879 = Guid.Parse("1c11b80e-d801-5412-b49c-b8c86c3dd604");
            public static readonly Guid CLSMoein29880 = Guid.Parse("ceab4f68-ba59-5d42-a3b0-ad53b9195073");
            public static readonly Guid CLSMoein29881 = Guid.Parse("21ff1919-67c9-51b6-90ea-3992c3d55878");
            public static readonly Guid CLSMoein29882 = Guid.Parse("173b5684-c9e2-506a-a36d-87f5f565b36a");
            public static readonly Guid CLSMoein29883 = Guid.Parse("a071e4e8-5175-5902-b66b-a3b016961ff7");
            public static readonly Guid CLSMoein29884 = Guid.Parse("fd592634-142f-5556-bc69-950f140f2af9");
            public static readonly Guid CLSMoein29886 = Guid.Parse("96b2848e-3196-539a-a747-791106153749");
            public static readonly Guid CLSMoein29887 = Guid.Parse("4c73861d-4589-5b0e-af3c-97b657b4dd2f");
            public static readonly Guid CLSMoein29888 = Guid.Parse("740a4a04-d762-5668-b95c-aea912102a97");
            public static readonly Guid CLSMoein29889 = Guid.Parse("c2b2ad1d-4fb9-550e-bd7a-84c861202cc1");
            public static readonly Guid CLSMoein29890 = Guid.Parse("ef421d12-4cd4-5f85-afcf-6636f3e54142");
            public static readonly Guid CLSMoein29902 = Guid.Parse("e28c747c-2222-5ce6-bde7-407e7f578ace");
            public static readonly Guid CLSMoein29903 = Guid.Parse("cfeaf070-d407-5492-aff1-ba78d65e49df");
            public static readonly Guid CLSMoein29904 = Guid.Parse("8a51d596-085c-5174-add8-99f6301aff11");
            public static readonly Guid CLSMoein29905 = Guid.Parse("06888128-ff95-5bf8-8225-442cb051c2bf");
            public static readonly Guid CLSMoein29906 = Guid.Parse("2db1973f-4602-548a-bb16-59ceece3b3f1");
            public static readonly Guid CLSMoein29907 = Guid.Parse("035d342d-668b-5aa5-9dba-92e69c90e225");
            public static readonly Guid CLSMoein29908 = Guid.Parse("a046da23-12ec-5a42-9d16-de35778e6e03");
            public static readonly Guid CLSMoein29910 = Guid.Parse("553e61db-a8ef-57c0-a29b-022e30f43bfc");
            public static readonly Guid CLSMoein29911 = Guid.Parse("b1a43903-513e-5200-a334-7f89abc842cd");
            public static readonly Guid CLSMoein29912 = Guid.Parse("91bcb96b-d059-5f67-93a2-6bc5488c5e00");
            public static readonly Guid CLSMoein29913 = Guid.Parse("75602af4-9f95-5ea5-b6dc-59853cfb4cbe");
            public static readonly Guid CLSMoein29914 = Guid.Parse("37c8f538-8ae2-5d58-b049-f5bf5079137c");
            public static readonly Guid CLSMoein29915 = Guid.Parse("63190856-82c1-5e31-9ddf-aaa51dd06fbf");
            public static readonly Guid CLSMoein29942 = Guid.Parse("49bdd8fc-7058-57a9-afef-fc1b8badf09c");
            public static readonly Guid CLSMoein29943 = Guid.Parse("b17c1fd7-e760-51f4-836a-f027f42fed36");
            public static readonly Guid CLSMoein29944 = Guid.Parse("19b8c4a0-463f-58d5-843b-f523adc9fbe2");
            public static readonly Guid CLSMoein29945 = Guid.Parse("6a94666c-edf8-5875-9f21-2afbc7fca558");
            public static readonly Guid CLSMoein29946 = Guid.Parse("33f793c9-bb40-5d8d-a4b8-c21af2a2fda4");
            public static readonly Guid CLSMoein29947 = Guid.Parse("95054cb9-e338-518d-984a-b22d575e1961");
            public static readonly Guid CLSMoein29948 = Guid.Parse("85e88ace-1e55-55c0-bfb3-2c3cb70ffe2a");
            public static readonly Guid CLSMoein29949 = Guid.Parse("0b6eccaf-9d5a-51b7-83af-c739987ce513");
            public static readonly Guid CLSMoein29950 = Guid.Parse("c0bca634-9a2a-5e3e-8395-8b85bc89cd24");
            public static readonly Guid CLSMoein29951 = Guid.Parse("ccb5534d-0b7e-5e7a-827e-b7a66b2e9850");
            public static readonly Guid CLSMoein29952 = Guid.Parse("023c6289-9e39-5b12-b323-6e6ba1fc444c");
            public static readonly Guid CLSMoein29953 = Guid.Parse("72f83ce8-7376-5e45-83f3-83f682a805c1");
            public static readonly Guid CLSMoein29957 = Guid.Parse("265e6cd3-e591-55a9-8e8e-e328762ec8f5");
            public static readonly Guid CLSMoein29959 = Guid.Parse("ce12ee5b-11c9-5125-adfb-b3f44b1db910");
            public static readonly Guid CLSMoein29960 = Guid.Parse("74cdc8d3-d821-574f-8618-b34a7da1436f");
            public static readonly Guid CLSMoein29962 = Guid.Parse("cec51523-d78a-5fee-bd6d-38082c8dc86d");
            public static readonly Guid CLSMoein29966 = Guid.Parse("919457ee-c194-54e5-bd4e-ec9b674cb608");
            public static readonly Guid CLSMoein29967 = Guid.Parse("f492c72f-4d7d-54fc-ac34-0a10e19be434");
            public static readonly Guid CLSMoein29968 = Guid.Parse("e03864d9-214d-5842-b0dc-9356b31c2681");
            public static readonly Guid CLSMoein29969 = Guid.Parse("1ca8ce0f-1555-5693-a5ae-633f0c49f402");
            public static readonly Guid CLSMoein29971 = Guid.Parse("1c281f44-6ee5-5309-8e73-163245d6ec5e");
            public static readonly Guid CLSMoein29972 = Guid.Parse("235edbb5-da06-544b-a3c9-b8f68d9a422a");
            public static readonly Guid CLSMoein29973 = Guid.Parse("21708589-c216-5117-b292-8c229ea616e6");
            public static readonly Guid CLSMoein29976 = Guid.Parse("9d4334c1-a483-5a66-80de-dee852b5078d");
            public static readonly Guid CLSMoein29978 = Guid.Parse("1b55248a-5e30-591a-9ae4-370e93253e49");
            public static readonly Guid CLSMoein29979 = Guid.Parse("cf3b3c7d-4c90-5dfa-983f-b05c280a5ec4");
            public static readonly Guid CLSMoein29980 = Guid.Parse("f1447d05-8377-50bf-9078-60f01ba595ec");
            public static readonly Guid CLSMoein29981 = Guid.Parse("b932619a-f8b5-5839-a0c9-72e4e70a1dcd");
            public static readonly Guid CLSMoein29982 = Guid.Parse("7cfba0c6-de82-5633-bce0-b4d0644769da");
            public static readonly Guid CLSMoein29994 = Guid.Parse("231b8cb5-d88a-54c5-bb52-745849703ea8");
            public static readonly Guid CLSMoein29995 = Guid.Parse("0dbd85cb-f63b-5c49-b258-ec2c79b701d7");
            public static readonly Guid CLSMoein29996 = Guid.Parse("7978cb87-d35c-5502-a561-caac99a20e69");
            public static readonly Guid CLSMoein29997 = Guid.Parse("f6eb845c-3c82-56d8-a1ed-486c8849b0d1");
            /// <summary>
            /// Field names are case-sensitive in C#, so the cls and CLS prefixes here must be
            /// written exactly as declared. Renaming a field changes the symbol that callers use,
            /// but not the stored value.
            /// </summary>
            public static readonly Guid clsMoein3108101 = Guid.Parse("7610d10f-9432-56ee-9f7a-42b96f539e64");
            public static readonly Guid clsMoein3108102 = Guid.Parse("9762bf10-adf3-5da5-87a5-167290222dd3");
            /// <summary>
            /// The fields from here on have word suffixes instead of numbers. They are still plain
            /// Guid constants, with nothing but their value to tell them apart from the numbered
            /// ones.
            /// </summary>
            public static readonly Guid CLSMoeinProductEnd = Guid.Parse("b5125102-6d6b-5186-9e94-2261d09d0922");
            public static readonly Guid CLSMoein_HesabEntezami_Digaran = Guid.Parse("106dd982-b6b3-5aca-b5ca-7646c44805cb");
            public static readonly Guid CLSMoein_HesabEntezami_Ma = Guid.Parse("a2c36766-259f-5a6d-b73f-80c36807acbc");
            public static readonly Guid clsMoeinBackSellService = Guid.Parse("829d880e-d2bc-5c7c-9f21-f243a2ba81b9");
            public static readonly Guid clsMoeinPenalty = Guid.Parse("13916898-3134-56cb-90b4-d81abf196a82");
            public static readonly Guid clsMoeinProductPreOrder = Guid.Parse("01ff74ad-4da7-5ed7-838e-fbd8fdcaffcc");
            public static readonly Guid clsMoeinProductPrePurchase = Guid.Parse("584aea19-6c7e-5154-b19c-c8fac9cdd490");
            /// <summary>
            /// Last ledger id. A field added to this class is initialized along with the rest on
            /// the first read of any MoeinCoding member.
            /// </summary>
            public static readonly Guid clsMoeinUnemploymentInsurance = Guid.Parse("18479633-c86e-5011-8b3c-9b603e2629a9");
        }

        /// <summary>
        /// Detail (Tafsil) accounts created with the default chart of accounts.
        /// </summary>
        public static class TafsilCoding
        {
            /// <summary>
            /// TafsilCoding is initialized on its own, like the other coding classes. The fixed
            /// detail ids used on withdrawal voucher rows are kept in Defaults, not here, so a
            /// search for fixed tafsil ids must cover both classes.
            /// </summary>
            public static readonly Guid CLSTafsil44 = Guid.Parse("aa81f274-baf6-530d-b5cc-0e87eba9ce42");
            public static readonly Guid CLSTafsil440 = Guid.Parse("6f621654-7837-5084-9e87-bb48044ebc9b");
            public static readonly Guid CLSTafsil4400 = Guid.Parse("e822abab-93eb-5010-9152-9ec78a240a98");
            public static readonly Guid CLSTafsil29765 = Guid.Parse("aa9ed8ba-709e-50a3-b6cc-c57d0a2c6fbd");
            public static readonly Guid CLSTafsil29766 = Guid.Parse("019e9162-0d1a-51da-8f15-b89735e39a9d");
            public static readonly Guid CLSTafsil29767 = Guid.Parse("6624f2d4-0c3c-5b01-a8a5-390da620c89d");
            public static readonly Guid CLSTafsil29768 = Guid.Parse("66f176c3-9d96-58da-9213-dc9524be1710");
            public static readonly Guid CLSTafsil29769 = Guid.Parse("4a9c78c8-4231-545c-917d-902599ee5b7b");
            public static readonly Guid CLSTafsil29770 = Guid.Parse("144966b1-f8a1-568a-9d15-c2cb57eb2769");
            public static readonly Guid CLSTafsil29771 = Guid.Parse("92b289e4-f176-5749-9cbf-0f38a79b1437");
            public static readonly Guid CLSTafsil29772 = Guid.Parse("cce5d416-5f05-531b-a5ae-0bc6d61328b7");
            public static readonly Guid CLSTafsil29773 = Guid.Parse("14f9aaa1-4771-5ce5-a58e-d2a3829f36f9");
            public static readonly Guid CLSTafsil29774 = Guid.Parse("d29de2b2-9468-59df-a72e-1e6301740394");
            public static readonly Guid CLSTafsil29775 = Guid.Parse("a4104af9-a2f5-5d75-a1e7-ac8fe2b11c36");
            /// <summary>
            /// Compared like any other id, by Guid equality; nothing in this class sets it apart
            /// from a real detail account's id.
            /// </summary>
            public static readonly Guid CLSTafsilNotFound = Guid.Parse("a115316d-b661-5297-b8b6-a8cd227b286b");
            public static readonly Guid CLSTafsilTolidMahsolGuid = Guid.Parse("9325a631-f083-5173-a374-c2c8e24ad841");
            public static readonly Guid CLSTafsilTolidMavadGuid = Guid.Parse("8d231bd7-6dcd-56d5-a8cf-0d95c515a4c1");
            public static readonly Guid CLSTafsilZayeat = Guid.Parse("adcdb116-5591-5596-814b-03c748d178f9");
            public static readonly Guid clsTafsilAeleMandi = Guid.Parse("a5d4eea3-8de6-5583-8249-efca925bba6f");
            public static readonly Guid clsTafsilBimeBikari = Guid.Parse("8a41f304-94eb-5b84-8a96-bcc3610ea563");
            public static readonly Guid clsTafsilBon = Guid.Parse("26101e72-ab19-5f21-b64c-6ed47c6c76fd");
            public static readonly Guid clsTafsilInventory = Guid.Parse("a5fbf509-f656-5fd5-b6d6-81926e0bfbec");
            public static readonly Guid clsTafsilMaskan = Guid.Parse("fdb5573d-4d9a-5baa-a0d7-7564ed2a55b1");
            public static readonly Guid clsTafsilOlad = Guid.Parse("197758e6-43ff-5951-853c-33d64a0cd181");
            public static readonly Guid clsTafsilProductPreOrder = Guid.Parse("ecbb6da8-72f3-59ff-b302-6def0d388cfa");
            public static readonly Guid clsTafsilProductPrePurchase = Guid.Parse("af071c7f-b4be-5d7b-a896-93d372ede738");
            public static readonly Guid clsTafsilSanavat = Guid.Parse("c0385f77-e8bf-5828-9577-a5a21854cf07");
            /// <summary>
            /// Last detail id. Like every field here, it is fixed once its class is initialized.
            /// </summary>
            public static readonly Guid clsTafsilSoldCost = Guid.Parse("5e2c6e69-8d93-547f-b898-886a8437deb9");
        }

        /// <summary>
        /// Detail-account groups that each kind of tafsil (HesabType) is filed under.
        /// </summary>
        public static class TafsilLevelGuids
        {
            /// <summary>
            /// These are group ids, apart from both TafsilCoding and the HesabGroupGuids instance.
            /// Nothing in this class maps a HesabType to one of these groups.
            /// </summary>
            public static readonly Guid Banks = Guid.Parse("2926a971-ea6e-5f48-a169-49f2ef0fb82e");
            public static readonly Guid Bardashts = Guid.Parse("615a4d9c-6fba-5290-9df7-c4cd3d837fe5");
            public static readonly Guid Hazineha = Guid.Parse("b56e8e27-7a60-5818-9bb8-e2b0f721c8d2");
            public static readonly Guid Others = Guid.Parse("16d2a9fe-fcd6-5bf7-9a64-984a9e1dd049");
            public static readonly Guid PersonsAndCompany = Guid.Parse("5156d11b-549d-5b4b-a047-f6cc606c5c3b");
            /// <summary>
            /// Each of these six ids appears only once in this class, so a HesabType filed under a
            /// group matches only that group's id.
            /// </summary>
            public static readonly Guid Sandooghs = Guid.Parse("84abe2df-70ff-529e-bfc9-d13a32c44767");
        }

        /// <summary>
        /// Fixed ids of the default task chain (SarNakh).
        /// </summary>
        public static class SarNakh
        {
            /// <summary>
            /// The only fixed id of the chain declared here. Like the others, it must keep its
            /// value once data has been created with it.
            /// </summary>
            public static readonly Guid Start = Guid.Parse("fe65a808-697f-55a8-8580-01fa65aea5d8");
        }
    }
}
