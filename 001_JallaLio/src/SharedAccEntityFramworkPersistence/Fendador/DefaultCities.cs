/*
 * Builds a fixed default list of 427 VisitorAreaBusiness records from hard-coded triples of item
 * GUID, Persian-script name and parent GUID. ListDefaultData makes one SetDef call per triple and
 * appends each result in source order. SetDef parses both GUID strings, fills the record, and
 * stamps it with the same status, Code, Level and Description for every entry. The entries form 31
 * consecutive runs, and each run shares one parent GUID, so the hierarchy is carried only by
 * ParentGuid. Nothing is cached: each call builds new objects and a new list, yet the Guid values
 * repeat exactly between calls because they are literals. Failures are handed to WebErrorLog and
 * turned into null, either for one item or for the whole list.
 */
using System;
using System.Collections.Generic;
using EntityCache.Business;
using PacketParser.Entities;

namespace SharedAccEntityFramworkPersistence.Fendador
{
    /// <summary>
    /// Static holder with no fields, so calls share no state. Concurrent or repeated calls to
    /// ListDefaultData are independent of one another. Each call allocates 427 fresh records plus
    /// one list, so callers that need the set more than once pay that cost every time unless they
    /// keep the result themselves.
    /// </summary>
    public static class DefaultCities
    {
        /// <summary>
        /// Turns one hard-coded triple into a record. contextGuid goes to the constructor as text,
        /// unchanged and unparsed. guid and stateGuid go through Guid.Parse, which throws on null
        /// or malformed text; the handler below catches that, so the caller gets null and never an
        /// exception. Example: SetDef(ctx, "9dc2c92f-…", name, "ee00bb9e-…") gives Guid 9dc2c92f-…,
        /// ParentGuid ee00bb9e-…, Code 0, Level 2, Status true and an empty Description.
        /// </summary>
        private static VisitorAreaBusiness SetDef(String contextGuid, string guid, string name, string stateGuid)
        {
            // The try covers both parses and every later assignment, so a failure at any step
            // drops the half-built object. No partly filled record reaches the list.
            try
            { 
                // Name is stored exactly as passed, with no trimming or normalising, so multi-word
                // names keep their inner spaces. Modified reads DateTime.Now, the local clock at
                // the moment of construction. Two calls to ListDefaultData therefore give items
                // with identical Guid and ParentGuid values but different Modified stamps. Status
                // is true for every item built here.
                var item = new VisitorAreaBusiness(contextGuid)
                {
                    Name = name,
                    Guid = Guid.Parse(guid),
                    ParentGuid = Guid.Parse(stateGuid),
                    Modified = DateTime.Now,
                    Status=true
                };
                // Assigned after the initializer, so it replaces any value the constructor gave.
                // Every item is marked New whether or not a record with the same Guid already
                // exists somewhere, because this method does no lookup.
                item.ChangeStatus = EntityChangeSt.New;
                // Code is fixed at 0 for all items because the triples carry no per-entry code, so
                // entries are told apart by Guid alone.
                item.Code = 0;
                // Level is 2 for every item, whatever its parent. All 427 entries share this value
                // and differ only in Guid, Name and ParentGuid.
                item.Level = 2;
                // Set explicitly to an empty string rather than left to the constructor, so every
                // returned item has a non-null Description.
                item.Description = "";
                // Returns the instance it just built and keeps no reference to it, so the list in
                // ListDefaultData becomes its only holder.
                return item;
            }
            catch (Exception ex)
            {
                // The exception, an empty string and the method's name are passed to the shared
                // WebErrorLog instance. The failing entry's guid and name are not passed, so the
                // logged data alone does not show which triple failed.
                WebErrorLog.Instance.StartLog(ex, "", "SetDef");
                // Returning null does not remove the entry's slot, because ListDefaultData adds
                // whatever comes back. The list keeps its length of 427 and its positions, and
                // null sits at the failed index in place of an item.
                return null;
            }
        }

        /// <summary>
        /// Produces the whole default set on every call. contextGuid is forwarded unchanged to each
        /// SetDef call, so all 427 items are built with the same context value. Per-entry failures
        /// become null elements inside an otherwise complete list. The result is null only when an
        /// exception escapes SetDef's own handler and reaches the catch at the end.
        /// </summary>
        public static List<VisitorAreaBusiness> ListDefaultData(String contextGuid)
        {
            // This handler wraps list creation and all the Add calls. Because SetDef already
            // catches its own exceptions, it only sees failures raised outside SetDef.
            try
            {
                // No initial capacity is given, so the list grows as entries are appended. The
                // order of the Add calls below is the final order: nothing sorts, groups or
                // removes duplicates afterwards.
                var list = new List<VisitorAreaBusiness>();
                // First run: 19 entries, all with parent ee00bb9e-…, filling indices 0 to 18.
                // Index positions given in the following comments assume the current order.
                // Inserting or removing an entry anywhere shifts every later index by one.
                list.Add(SetDef(contextGuid, "9dc2c92f-1821-4e89-94e5-e42a9cf21b0e", "تبریز", "ee00bb9e-4a1a-4e3f-a5b3-c8255cb44618"));
                list.Add(SetDef(contextGuid, "87561814-f4d8-41f4-b8f9-b80efa358e9e", "مراغه", "ee00bb9e-4a1a-4e3f-a5b3-c8255cb44618"));
                list.Add(SetDef(contextGuid, "fa93abf3-d25a-4b65-956d-af9f7a98acfa", "مرند", "ee00bb9e-4a1a-4e3f-a5b3-c8255cb44618"));
                list.Add(SetDef(contextGuid, "944ba1e4-8085-4adf-9244-007d23d6ff81", "میانه", "ee00bb9e-4a1a-4e3f-a5b3-c8255cb44618"));
                list.Add(SetDef(contextGuid, "0f5a398a-e3fc-434d-bc1a-24a4c2792bd0", "اسکو", "ee00bb9e-4a1a-4e3f-a5b3-c8255cb44618"));
                list.Add(SetDef(contextGuid, "8b7ace76-fab2-46e2-bf12-74e7eb84cc3b", "اهر", "ee00bb9e-4a1a-4e3f-a5b3-c8255cb44618"));
                list.Add(SetDef(contextGuid, "2a113ffd-29a7-4d3f-9cfc-51b26458cde9", "شبستر", "ee00bb9e-4a1a-4e3f-a5b3-c8255cb44618"));
                list.Add(SetDef(contextGuid, "8eb2d81a-1e69-4b2f-b561-454dda519177", "بناب", "ee00bb9e-4a1a-4e3f-a5b3-c8255cb44618"));
                list.Add(SetDef(contextGuid, "63506fd7-553a-440e-8e1c-042a74e18969", "سراب", "ee00bb9e-4a1a-4e3f-a5b3-c8255cb44618"));
                list.Add(SetDef(contextGuid, "3938f0a3-56c6-4895-889c-16c60067d4fc", "ملکان", "ee00bb9e-4a1a-4e3f-a5b3-c8255cb44618"));
                list.Add(SetDef(contextGuid, "cfae1614-733e-4110-9db5-59f821ed1699", "آذرشهر", "ee00bb9e-4a1a-4e3f-a5b3-c8255cb44618"));
                list.Add(SetDef(contextGuid, "c0bd3ed6-78b2-4814-80c1-d7d50f53f1eb", "بستان آباد", "ee00bb9e-4a1a-4e3f-a5b3-c8255cb44618"));
                list.Add(SetDef(contextGuid, "6c00dfca-01b4-497d-a188-ef4807e04ab3", "عجب شیر", "ee00bb9e-4a1a-4e3f-a5b3-c8255cb44618"));
                list.Add(SetDef(contextGuid, "98e58211-3879-4b22-abeb-82c2b333dafd", "هرس", "ee00bb9e-4a1a-4e3f-a5b3-c8255cb44618"));
                list.Add(SetDef(contextGuid, "4ce8fb21-ff3b-4aba-b7c0-0635f7f880c9", "جلفا", "ee00bb9e-4a1a-4e3f-a5b3-c8255cb44618"));
                list.Add(SetDef(contextGuid, "ef3ac7b9-3286-44e3-8445-62f440eaf9ea", "هشترود", "ee00bb9e-4a1a-4e3f-a5b3-c8255cb44618"));
                list.Add(SetDef(contextGuid, "8fbbdb2b-e534-4eb2-9636-7ec66422c80c", "ورزقان", "ee00bb9e-4a1a-4e3f-a5b3-c8255cb44618"));
                list.Add(SetDef(contextGuid, "b247958e-7e24-481c-9e83-263f7e4486f3", "کلیبر", "ee00bb9e-4a1a-4e3f-a5b3-c8255cb44618"));
                list.Add(SetDef(contextGuid, "60221768-a655-458a-a4e4-51951c989e58", "خداآفرین", "ee00bb9e-4a1a-4e3f-a5b3-c8255cb44618"));
                // Second run: 17 entries sharing parent 6c098341-…, at indices 19 to 35. A parent
                // GUID differs from the previous run's, which is how the runs are told apart; no
                // separate marker exists in the list.
                list.Add(SetDef(contextGuid, "0cc8797e-212b-426a-abe3-a4be3f0235a3", "ارومیه", "6c098341-b681-4e46-8c34-397c0ca6ddb5"));
                list.Add(SetDef(contextGuid, "317c05dc-7ba7-43d6-9534-00a8d14fba7c", "خوی", "6c098341-b681-4e46-8c34-397c0ca6ddb5"));
                list.Add(SetDef(contextGuid, "80cb7526-4c4d-4b21-8601-cc889b75f523", "میاندوآب", "6c098341-b681-4e46-8c34-397c0ca6ddb5"));
                list.Add(SetDef(contextGuid, "91c0f22b-bdca-4ad8-b55e-6c149e0e3698", "بوکان", "6c098341-b681-4e46-8c34-397c0ca6ddb5"));
                list.Add(SetDef(contextGuid, "2731b793-af24-43b2-94d0-8bf89fbbb948", "مهاباد", "6c098341-b681-4e46-8c34-397c0ca6ddb5"));
                list.Add(SetDef(contextGuid, "4264a6ad-adb4-4963-8410-ab5eaffa65ff", "سلماس", "6c098341-b681-4e46-8c34-397c0ca6ddb5"));
                list.Add(SetDef(contextGuid, "c891b8b0-cc50-41cd-9e63-80b988afd180", "پیرانشهر", "6c098341-b681-4e46-8c34-397c0ca6ddb5"));
                list.Add(SetDef(contextGuid, "323b7432-99c9-4985-b35a-fb7f8f0e58bf", "نقده", "6c098341-b681-4e46-8c34-397c0ca6ddb5"));
                list.Add(SetDef(contextGuid, "4f5427af-deb8-4756-85ad-2d33641e4534", "سردشت", "6c098341-b681-4e46-8c34-397c0ca6ddb5"));
                list.Add(SetDef(contextGuid, "5623d951-2511-401b-96cd-e15f38f9a688", "ماکو", "6c098341-b681-4e46-8c34-397c0ca6ddb5"));
                list.Add(SetDef(contextGuid, "2fa57bd6-b7d4-4b30-820c-8d02c073a8d3", "شاهین دژ", "6c098341-b681-4e46-8c34-397c0ca6ddb5"));
                list.Add(SetDef(contextGuid, "46c03ca3-4762-48ba-8f3f-0795737dda31", "تکاب", "6c098341-b681-4e46-8c34-397c0ca6ddb5"));
                list.Add(SetDef(contextGuid, "c7f3a2cb-c01a-46aa-a0d1-12698b13763d", "اشنویه", "6c098341-b681-4e46-8c34-397c0ca6ddb5"));
                list.Add(SetDef(contextGuid, "6cfc1eca-4c4d-451e-9b7f-b1714ff28805", "شوط", "6c098341-b681-4e46-8c34-397c0ca6ddb5"));
                list.Add(SetDef(contextGuid, "220dbdbb-1001-4944-919c-ae08fe1a87cd", "چابیاره", "6c098341-b681-4e46-8c34-397c0ca6ddb5"));
                list.Add(SetDef(contextGuid, "7eb6d53b-2be4-4770-9ef6-45336afe3a7c", "چالدران", "6c098341-b681-4e46-8c34-397c0ca6ddb5"));
                list.Add(SetDef(contextGuid, "c9edafab-0407-40a9-b6c4-600e1ac8361b", "پلدشت", "6c098341-b681-4e46-8c34-397c0ca6ddb5"));
                // Third run: 10 entries with parent 34bd0148-…, at indices 36 to 45. As with every
                // entry, the two GUID strings must be in a format Guid.Parse accepts; otherwise
                // that index holds null.
                list.Add(SetDef(contextGuid, "23f9df71-edf6-414e-a2da-207a4f1cca04", "اردبیل", "34bd0148-acbe-4f7f-ba04-cae7620565ad"));
                list.Add(SetDef(contextGuid, "38f8068f-7275-49a3-a944-5690da1c964d", "پارس آباد", "34bd0148-acbe-4f7f-ba04-cae7620565ad"));
                list.Add(SetDef(contextGuid, "b5e4dd7a-850c-4830-9013-fcb05526d482", "مشکین شهر", "34bd0148-acbe-4f7f-ba04-cae7620565ad"));
                list.Add(SetDef(contextGuid, "55b0cc8c-db90-4577-bca7-32b9cd1197ea", "خلخال", "34bd0148-acbe-4f7f-ba04-cae7620565ad"));
                list.Add(SetDef(contextGuid, "eb68f820-1bb7-439a-aa99-d16c9c6576a5", "گرمی", "34bd0148-acbe-4f7f-ba04-cae7620565ad"));
                list.Add(SetDef(contextGuid, "6442acff-596f-4f01-946f-a60c0be00195", "نمین", "34bd0148-acbe-4f7f-ba04-cae7620565ad"));
                list.Add(SetDef(contextGuid, "98779e7e-a6f1-442c-8af2-fae357392461", "بیله سوار", "34bd0148-acbe-4f7f-ba04-cae7620565ad"));
                list.Add(SetDef(contextGuid, "6c08f86d-51ce-4038-b820-a84f45b64be8", "کوثر", "34bd0148-acbe-4f7f-ba04-cae7620565ad"));
                list.Add(SetDef(contextGuid, "8e7c4288-17a3-4b3d-a11c-0fada11c9c97", "نیر", "34bd0148-acbe-4f7f-ba04-cae7620565ad"));
                list.Add(SetDef(contextGuid, "8b7b52c4-44d6-4bca-b9a3-6a534eaee8d0", "سرعین", "34bd0148-acbe-4f7f-ba04-cae7620565ad"));
                // Fourth run and one of the larger ones: 23 entries with parent aa875186-…, at
                // indices 46 to 68. Several names here contain spaces and the letter used as a
                // conjunction. They are stored verbatim, since SetDef does not alter Name.
                list.Add(SetDef(contextGuid, "6276c7a9-f6a9-4c0d-9e3c-53d59538bf94", "اصفهان", "aa875186-706e-417e-a10b-8056b9ce4b87"));
                list.Add(SetDef(contextGuid, "003702fe-cb08-421d-95ac-0ec7b0188071", "کاشان", "aa875186-706e-417e-a10b-8056b9ce4b87"));
                list.Add(SetDef(contextGuid, "c4cc3aea-fd25-4bd8-93e3-17a9a39b6c96", "خمینی شهر", "aa875186-706e-417e-a10b-8056b9ce4b87"));
                list.Add(SetDef(contextGuid, "ce4c20af-8baf-4ff3-a034-e1f951ebf9ce", "نجف آباد", "aa875186-706e-417e-a10b-8056b9ce4b87"));
                list.Add(SetDef(contextGuid, "365a4767-8945-463f-b02c-fc82945d746d", "لنجان", "aa875186-706e-417e-a10b-8056b9ce4b87"));
                list.Add(SetDef(contextGuid, "8c9ea908-9d52-4fcb-a87d-2cdfa041074e", "فلاورجان", "aa875186-706e-417e-a10b-8056b9ce4b87"));
                list.Add(SetDef(contextGuid, "7f2eb532-6ab3-4dec-9c63-af42510534c0", "شاهین شهر", "aa875186-706e-417e-a10b-8056b9ce4b87"));
                list.Add(SetDef(contextGuid, "ed7d923a-a36f-4c84-808f-fccf1ef07dac", "شهرضا", "aa875186-706e-417e-a10b-8056b9ce4b87"));
                list.Add(SetDef(contextGuid, "b9a5aad8-09e2-43aa-8c98-9a4fe1165773", "مبارکه", "aa875186-706e-417e-a10b-8056b9ce4b87"));
                list.Add(SetDef(contextGuid, "298a89bc-e7d1-4450-8d41-fa7d5b923ed5", "برخوار", "aa875186-706e-417e-a10b-8056b9ce4b87"));
                list.Add(SetDef(contextGuid, "38f52bac-72cb-4c32-af48-ec08aaa8b0d7", "آران و بیدگل", "aa875186-706e-417e-a10b-8056b9ce4b87"));
                list.Add(SetDef(contextGuid, "11ec805e-aaa7-4808-904d-33cee506c541", "گلپایگان", "aa875186-706e-417e-a10b-8056b9ce4b87"));
                list.Add(SetDef(contextGuid, "96352768-8e99-46f3-8d67-ba49aeef90da", "سمیروم", "aa875186-706e-417e-a10b-8056b9ce4b87"));
                list.Add(SetDef(contextGuid, "f613759a-3274-4d2a-a59f-7b75301fe6c4", "تیران و کرون", "aa875186-706e-417e-a10b-8056b9ce4b87"));
                list.Add(SetDef(contextGuid, "9d016ca3-a6ba-4d96-8bc2-3383a9ec8cc3", "فریدن", "aa875186-706e-417e-a10b-8056b9ce4b87"));
                list.Add(SetDef(contextGuid, "9390c451-04d7-465f-94b1-b8192adc4aa0", "نطنز", "aa875186-706e-417e-a10b-8056b9ce4b87"));
                list.Add(SetDef(contextGuid, "76f982cf-35ab-40a4-8682-294dc2a00be0", "اردستان", "aa875186-706e-417e-a10b-8056b9ce4b87"));
                list.Add(SetDef(contextGuid, "34b1ca51-b77c-40c7-944b-2b8c3a531195", "نائین", "aa875186-706e-417e-a10b-8056b9ce4b87"));
                list.Add(SetDef(contextGuid, "dddb1375-ca63-49b0-abee-31498d987af7", "فریدون شهر", "aa875186-706e-417e-a10b-8056b9ce4b87"));
                list.Add(SetDef(contextGuid, "6d6131ab-c832-4dba-a851-86f9b0f868d8", "دهاقان", "aa875186-706e-417e-a10b-8056b9ce4b87"));
                list.Add(SetDef(contextGuid, "d8596bfc-d33b-49bf-9be0-2768abdc1404", "خوانسار", "aa875186-706e-417e-a10b-8056b9ce4b87"));
                list.Add(SetDef(contextGuid, "163e7b66-3106-4e03-9e0d-5d2fe5b4815c", "چادگان", "aa875186-706e-417e-a10b-8056b9ce4b87"));
                list.Add(SetDef(contextGuid, "b86eb626-6d92-4db3-aa10-1a79f830d6f5", "میاندشت", "aa875186-706e-417e-a10b-8056b9ce4b87"));
                // Fifth run: 6 entries with parent 7b95bca3-…, at indices 69 to 74. The run is
                // small, but each entry still goes through the full SetDef path, including both
                // parses and the DateTime.Now stamp.
                list.Add(SetDef(contextGuid, "6a4b585e-bc15-4200-a53b-c7f314cd233e", "کرج", "7b95bca3-4d85-44da-97de-62de6da6add3"));
                list.Add(SetDef(contextGuid, "7420fc53-21f0-4103-83a7-cb52a79ad1a8", "فردیس", "7b95bca3-4d85-44da-97de-62de6da6add3"));
                list.Add(SetDef(contextGuid, "d1eda3ca-2054-4a26-a7a5-1b195883b9d0", "ساوجبلاغ", "7b95bca3-4d85-44da-97de-62de6da6add3"));
                list.Add(SetDef(contextGuid, "74c9a459-6137-4ed1-bb25-272f4714434b", "نظرآباد", "7b95bca3-4d85-44da-97de-62de6da6add3"));
                list.Add(SetDef(contextGuid, "22c65454-5c7d-48e0-a7d8-3ea69b384ccf", "اشتهارد", "7b95bca3-4d85-44da-97de-62de6da6add3"));
                list.Add(SetDef(contextGuid, "7183762f-22ae-4f9e-a514-fb1ae151ad03", "طالقان", "7b95bca3-4d85-44da-97de-62de6da6add3"));
                // Sixth run: 10 entries with parent c1800cc1-…, at indices 75 to 84. Ten entries
                // means ten separate SetDef calls, each with its own try block, so one bad GUID
                // here would null only that index.
                list.Add(SetDef(contextGuid, "8bcdc4ba-9336-442d-aedc-c194ecd54e7e", "ایلام", "c1800cc1-727a-400e-b14e-9437d5864abb"));
                list.Add(SetDef(contextGuid, "7dc4b34c-dbd7-4adb-bbc2-52f72f5a8b58", "دهلران", "c1800cc1-727a-400e-b14e-9437d5864abb"));
                list.Add(SetDef(contextGuid, "9ac942e4-5d81-4710-9cbf-c0eab1f99ce6", "چرداول", "c1800cc1-727a-400e-b14e-9437d5864abb"));
                list.Add(SetDef(contextGuid, "1aef6880-002d-457d-ba5a-9262fb0af1bc", "ایوان", "c1800cc1-727a-400e-b14e-9437d5864abb"));
                list.Add(SetDef(contextGuid, "5ffa7b11-c586-4b9c-96be-0a2343c4de89", "آبدانان", "c1800cc1-727a-400e-b14e-9437d5864abb"));
                list.Add(SetDef(contextGuid, "4e0d4656-41fc-413c-91d9-45b770b275b3", "دره شهر", "c1800cc1-727a-400e-b14e-9437d5864abb"));
                list.Add(SetDef(contextGuid, "65cfec38-d7fd-4f82-bbfd-216f6717355e", "مهران", "c1800cc1-727a-400e-b14e-9437d5864abb"));
                list.Add(SetDef(contextGuid, "6bb0d76c-9aaf-4633-88e4-9ce47f65c115", "ملکشاهی", "c1800cc1-727a-400e-b14e-9437d5864abb"));
                list.Add(SetDef(contextGuid, "54507c48-650d-46f8-b318-b1d3ec38d89a", "بدره", "c1800cc1-727a-400e-b14e-9437d5864abb"));
                list.Add(SetDef(contextGuid, "194d7cd0-f1a3-4892-b21a-8efe54eebc54", "سیروان", "c1800cc1-727a-400e-b14e-9437d5864abb"));
                // Seventh run: 10 entries with parent 89441e7c-…, at indices 85 to 94. After this
                // run the list holds 95 elements, counting any nulls from failed entries.
                list.Add(SetDef(contextGuid, "75100dfe-4444-46f5-a0a8-4721191f77f6", "بوشهر", "89441e7c-106b-4167-851e-8b8c0249b278"));
                list.Add(SetDef(contextGuid, "9d423722-b53d-4325-b3e1-1488f3ab4373", "دشتستان", "89441e7c-106b-4167-851e-8b8c0249b278"));
                list.Add(SetDef(contextGuid, "756fe739-af18-46e1-ae95-35585712d395", "کنگان", "89441e7c-106b-4167-851e-8b8c0249b278"));
                list.Add(SetDef(contextGuid, "265f9fef-b0b8-40a4-a700-4e3ddf4d4b92", "گناوه", "89441e7c-106b-4167-851e-8b8c0249b278"));
                list.Add(SetDef(contextGuid, "67917a68-acd4-4c2b-926d-bd219a504736", "دشتی", "89441e7c-106b-4167-851e-8b8c0249b278"));
                list.Add(SetDef(contextGuid, "a1d32624-7ff1-45e5-87cc-1f6af397cf16", "تنگستان", "89441e7c-106b-4167-851e-8b8c0249b278"));
                list.Add(SetDef(contextGuid, "f1acf511-35fc-43fc-bd13-4ec108aca91e", "عسلویه", "89441e7c-106b-4167-851e-8b8c0249b278"));
                list.Add(SetDef(contextGuid, "378e5773-9e4c-409c-9900-f170940a65fe", "جم", "89441e7c-106b-4167-851e-8b8c0249b278"));
                list.Add(SetDef(contextGuid, "f3a4fa2d-ea30-441d-8c31-ded11be52165", "دیر", "89441e7c-106b-4167-851e-8b8c0249b278"));
                list.Add(SetDef(contextGuid, "7ad10bb5-74a8-43b7-b35b-cfde617094ee", "دیلم", "89441e7c-106b-4167-851e-8b8c0249b278"));
                // Eighth run: 16 entries with parent 4a9d6d3f-…, at indices 95 to 110. The item
                // GUIDs are literals, so the same name always maps to the same Guid across calls
                // and across runs of the program.
                list.Add(SetDef(contextGuid, "2d89428b-4496-429c-8afe-f1b478e8c86b", "تهران", "4a9d6d3f-d8d2-4aed-94fd-197dc6116b85"));
                list.Add(SetDef(contextGuid, "04afafae-e6fa-4c3d-8213-516a6f16abf0", "شهریار", "4a9d6d3f-d8d2-4aed-94fd-197dc6116b85"));
                list.Add(SetDef(contextGuid, "320041ec-7622-4d20-9857-177a2486040f", "اسلامشهر", "4a9d6d3f-d8d2-4aed-94fd-197dc6116b85"));
                list.Add(SetDef(contextGuid, "826df8ae-0bc9-4e80-9405-2b5279e62132", "بهارستان", "4a9d6d3f-d8d2-4aed-94fd-197dc6116b85"));
                list.Add(SetDef(contextGuid, "9ed8bf88-35a7-498e-92e5-9472188bce4d", "ملارد", "4a9d6d3f-d8d2-4aed-94fd-197dc6116b85"));
                list.Add(SetDef(contextGuid, "7d28b323-7a55-4e80-9efd-ac670520dc8f", "پاکدشت", "4a9d6d3f-d8d2-4aed-94fd-197dc6116b85"));
                list.Add(SetDef(contextGuid, "5667a3af-7d95-4b04-b416-61fed35aacca", "ری", "4a9d6d3f-d8d2-4aed-94fd-197dc6116b85"));
                list.Add(SetDef(contextGuid, "73bebf77-f0b6-4099-bc61-d35f42ad1c8e", "قدس", "4a9d6d3f-d8d2-4aed-94fd-197dc6116b85"));
                list.Add(SetDef(contextGuid, "9a5f7c9b-a646-4448-804f-9c5db2468ad0", "رباط کریم", "4a9d6d3f-d8d2-4aed-94fd-197dc6116b85"));
                list.Add(SetDef(contextGuid, "44a6d03c-91c0-492a-a322-2a718674e56f", "ورامین", "4a9d6d3f-d8d2-4aed-94fd-197dc6116b85"));
                list.Add(SetDef(contextGuid, "267895e6-4fc8-43ef-beb1-5f7fde3422ea", "قرچک", "4a9d6d3f-d8d2-4aed-94fd-197dc6116b85"));
                list.Add(SetDef(contextGuid, "83f8a803-30a1-40d7-af83-7f65a3dcdb2b", "پردیس", "4a9d6d3f-d8d2-4aed-94fd-197dc6116b85"));
                list.Add(SetDef(contextGuid, "abdb35b1-93b9-49e1-a4a8-d71ba16425e2", "دماوند", "4a9d6d3f-d8d2-4aed-94fd-197dc6116b85"));
                list.Add(SetDef(contextGuid, "8db272e3-ac0b-40d1-a86b-fb5215f60f0e", "پیشوا", "4a9d6d3f-d8d2-4aed-94fd-197dc6116b85"));
                list.Add(SetDef(contextGuid, "9ed4819e-c574-475b-a748-c7e93310b719", "شمیرانت", "4a9d6d3f-d8d2-4aed-94fd-197dc6116b85"));
                list.Add(SetDef(contextGuid, "df2573e6-86a5-4323-8380-9214ab27d219", "فیروزکوه", "4a9d6d3f-d8d2-4aed-94fd-197dc6116b85"));
                // Ninth run: 9 entries with parent a09df869-…, at indices 111 to 119. Some names
                // here are very short strings; SetDef accepts any string for Name, so length is
                // never checked.
                list.Add(SetDef(contextGuid, "9ba29fa4-61be-4d79-9a4f-02ced4457052", "شهرکرد", "a09df869-efdc-43a6-8560-cc3978e6e450"));
                list.Add(SetDef(contextGuid, "56fcb47f-c391-431a-a8bb-d535cd255abc", "لردگان", "a09df869-efdc-43a6-8560-cc3978e6e450"));
                list.Add(SetDef(contextGuid, "6bbca13b-7d28-4da4-bc81-5833ba0422ea", "بروجن", "a09df869-efdc-43a6-8560-cc3978e6e450"));
                list.Add(SetDef(contextGuid, "01ef9998-210a-4737-a198-70e1a8e8215e", "فارسان", "a09df869-efdc-43a6-8560-cc3978e6e450"));
                list.Add(SetDef(contextGuid, "da54bdb3-80ef-4888-978f-d2f47a83dffb", "کبار", "a09df869-efdc-43a6-8560-cc3978e6e450"));
                list.Add(SetDef(contextGuid, "451c2ca8-7d1a-4caa-8986-b62b1d162c84", "اردل", "a09df869-efdc-43a6-8560-cc3978e6e450"));
                list.Add(SetDef(contextGuid, "b4e06181-9e7c-42cc-8952-b5a24266ce50", "کوهرنگ", "a09df869-efdc-43a6-8560-cc3978e6e450"));
                list.Add(SetDef(contextGuid, "2416ec04-ebc7-438f-9738-463f863a48ba", "سامان", "a09df869-efdc-43a6-8560-cc3978e6e450"));
                list.Add(SetDef(contextGuid, "5d2d86cb-857e-4802-ac12-fbc0b6d3db12", "بن", "a09df869-efdc-43a6-8560-cc3978e6e450"));
                // Tenth run: 11 entries with parent 31f8fe9e-…, at indices 120 to 130. Adding a
                // new entry for this parent means writing another SetDef call with the same third
                // argument inside this run, which keeps runs contiguous.
                list.Add(SetDef(contextGuid, "8c2040b8-4959-4a56-a744-87dab4ec397b", "بیرجند", "31f8fe9e-151e-4cf4-85a7-880231b114b9"));
                list.Add(SetDef(contextGuid, "c40fd6ed-cde2-4a46-b098-ef9d6ef8073d", "قائنات", "31f8fe9e-151e-4cf4-85a7-880231b114b9"));
                list.Add(SetDef(contextGuid, "8fadf5db-c6ae-498c-a552-111e6db8c71c", "طبس", "31f8fe9e-151e-4cf4-85a7-880231b114b9"));
                list.Add(SetDef(contextGuid, "7c71665b-561c-4cb7-8720-aa0e775a9912", "درمیان", "31f8fe9e-151e-4cf4-85a7-880231b114b9"));
                list.Add(SetDef(contextGuid, "48063a88-265a-4be4-be87-8f5141abf590", "نهبندان", "31f8fe9e-151e-4cf4-85a7-880231b114b9"));
                list.Add(SetDef(contextGuid, "0eab8b24-1378-4d3a-8c0c-bed9235d42e6", "فردوس", "31f8fe9e-151e-4cf4-85a7-880231b114b9"));
                list.Add(SetDef(contextGuid, "c6b1d21c-03e5-448b-a1fc-1866aeb2fb57", "سربیشه", "31f8fe9e-151e-4cf4-85a7-880231b114b9"));
                list.Add(SetDef(contextGuid, "91ccd2ac-2130-4b5a-83c2-7db80d250c17", "زیرکوه", "31f8fe9e-151e-4cf4-85a7-880231b114b9"));
                list.Add(SetDef(contextGuid, "b7ee5e97-0139-4df2-b60f-6b1ba462fb0f", "سرایان", "31f8fe9e-151e-4cf4-85a7-880231b114b9"));
                list.Add(SetDef(contextGuid, "b7cf3ab3-383d-43a4-b95e-ccf344e08251", "خوسف", "31f8fe9e-151e-4cf4-85a7-880231b114b9"));
                list.Add(SetDef(contextGuid, "1a920617-4f32-4317-92ad-cb263c75dc9a", "بشرویه", "31f8fe9e-151e-4cf4-85a7-880231b114b9"));
                // Eleventh run, the second largest: 28 entries with parent c22580f8-…, at indices
                // 131 to 158. Every call copies the same parent string, and each copy is parsed
                // separately, once per entry.
                list.Add(SetDef(contextGuid, "3d2f0a4c-a542-4863-9f1e-6c150ec1475f", "مشهد", "c22580f8-619c-4eca-a4f2-09b662caf6bb"));
                list.Add(SetDef(contextGuid, "11672389-d7fd-4a29-a518-4a7ccaa9c7b3", "نیشابور", "c22580f8-619c-4eca-a4f2-09b662caf6bb"));
                list.Add(SetDef(contextGuid, "c0d58f35-811e-4435-87d9-b648b5df0676", "سبزوار", "c22580f8-619c-4eca-a4f2-09b662caf6bb"));
                list.Add(SetDef(contextGuid, "33e2b218-06d7-4c1d-b376-5d63995ff50e", "تربت جام", "c22580f8-619c-4eca-a4f2-09b662caf6bb"));
                list.Add(SetDef(contextGuid, "f8753006-48f0-46b3-9c2d-268a2b73924f", "تربت حیدریه", "c22580f8-619c-4eca-a4f2-09b662caf6bb"));
                list.Add(SetDef(contextGuid, "b11a482c-bd8b-4e68-9991-ecc1b5723228", "قوچان", "c22580f8-619c-4eca-a4f2-09b662caf6bb"));
                list.Add(SetDef(contextGuid, "49ed8098-c713-4ac7-a537-1a254bdf7900", "کاشمر", "c22580f8-619c-4eca-a4f2-09b662caf6bb"));
                list.Add(SetDef(contextGuid, "4866a1bc-50cb-4754-bd9f-a183cb663214", "چناران", "c22580f8-619c-4eca-a4f2-09b662caf6bb"));
                list.Add(SetDef(contextGuid, "bff89361-e3ac-4b0d-96ca-b302607aa867", "خواف", "c22580f8-619c-4eca-a4f2-09b662caf6bb"));
                list.Add(SetDef(contextGuid, "6a94bb65-b8eb-4536-b4b6-9e3442c217be", "تایباد", "c22580f8-619c-4eca-a4f2-09b662caf6bb"));
                list.Add(SetDef(contextGuid, "9529877d-6940-4a03-a2d7-2d08700a421c", "فریمان", "c22580f8-619c-4eca-a4f2-09b662caf6bb"));
                list.Add(SetDef(contextGuid, "99b09417-ab77-4f8d-af3c-4c23f96953cd", "سرخس", "c22580f8-619c-4eca-a4f2-09b662caf6bb"));
                list.Add(SetDef(contextGuid, "8b6e11f5-9d5d-47fb-85e1-c41d6117f073", "گناباد", "c22580f8-619c-4eca-a4f2-09b662caf6bb"));
                list.Add(SetDef(contextGuid, "93940a58-32a9-4ab2-b201-190d71a20afe", "بردسکن", "c22580f8-619c-4eca-a4f2-09b662caf6bb"));
                list.Add(SetDef(contextGuid, "726c81e8-ac9e-4639-a622-8b499253761d", "درگز", "c22580f8-619c-4eca-a4f2-09b662caf6bb"));
                list.Add(SetDef(contextGuid, "6bd84171-1a0c-43ba-a5d5-f9d44a967a46", "بینالود", "c22580f8-619c-4eca-a4f2-09b662caf6bb"));
                list.Add(SetDef(contextGuid, "dba8703e-c4cb-4707-ad22-6e28c7dc6ba8", "زاوه", "c22580f8-619c-4eca-a4f2-09b662caf6bb"));
                list.Add(SetDef(contextGuid, "0321111c-f795-4bad-9508-f1033f94c5ca", "رستخوار", "c22580f8-619c-4eca-a4f2-09b662caf6bb"));
                list.Add(SetDef(contextGuid, "64acc935-211b-4164-ae73-2c786ac751a2", "باخرز", "c22580f8-619c-4eca-a4f2-09b662caf6bb"));
                list.Add(SetDef(contextGuid, "fa29f647-7ded-444e-91d4-a545715cad66", "جوین", "c22580f8-619c-4eca-a4f2-09b662caf6bb"));
                list.Add(SetDef(contextGuid, "0629de04-6513-4686-9062-63becaa73e7a", "خلیل آباد", "c22580f8-619c-4eca-a4f2-09b662caf6bb"));
                list.Add(SetDef(contextGuid, "96c8e504-bb4e-46e7-8a31-a57039da2d51", "مه ولات", "c22580f8-619c-4eca-a4f2-09b662caf6bb"));
                list.Add(SetDef(contextGuid, "68471fdd-9733-4719-b7ba-875365e34a8a", "جغتای", "c22580f8-619c-4eca-a4f2-09b662caf6bb"));
                list.Add(SetDef(contextGuid, "7a6544cb-e7fc-4e09-a110-8c7583e0dada", "فیروزه", "c22580f8-619c-4eca-a4f2-09b662caf6bb"));
                list.Add(SetDef(contextGuid, "43c92ee6-77fa-469e-b4b0-4d4693b97f05", "خوشاب", "c22580f8-619c-4eca-a4f2-09b662caf6bb"));
                list.Add(SetDef(contextGuid, "c081b8ab-ebcf-49ed-a5de-f1a01ac5d295", "بجستان", "c22580f8-619c-4eca-a4f2-09b662caf6bb"));
                list.Add(SetDef(contextGuid, "5fa6b6c4-db9a-4b8f-9078-97d3f42b0078", "داورزن", "c22580f8-619c-4eca-a4f2-09b662caf6bb"));
                list.Add(SetDef(contextGuid, "5edb1111-ef20-46fd-9089-77885fc00dbb", "کلات", "c22580f8-619c-4eca-a4f2-09b662caf6bb"));
                // Twelfth run: 8 entries with parent 978bde86-…, at indices 159 to 166. Multi-word
                // names in this run are kept exactly as written, spaces included.
                list.Add(SetDef(contextGuid, "03a516fd-cbc6-41d4-987f-2b5cf2f0a6bd", "بجنورد", "978bde86-9e17-4378-8b76-41267fa9643b"));
                list.Add(SetDef(contextGuid, "2d918b93-c82d-4b7a-9a25-2aca10e995a3", "شیروان", "978bde86-9e17-4378-8b76-41267fa9643b"));
                list.Add(SetDef(contextGuid, "4faae5e0-6ba9-4122-80b3-f925d6516879", "اسفراین", "978bde86-9e17-4378-8b76-41267fa9643b"));
                list.Add(SetDef(contextGuid, "5b944de4-8839-4622-966d-d1f70e53d6e5", "مانه و سملقان", "978bde86-9e17-4378-8b76-41267fa9643b"));
                list.Add(SetDef(contextGuid, "386fc961-3029-4425-8d06-f28a39a21b40", "راز و جرگلان", "978bde86-9e17-4378-8b76-41267fa9643b"));
                list.Add(SetDef(contextGuid, "8dbf2a84-7e92-451b-b1a1-4ebada423184", "فاروج", "978bde86-9e17-4378-8b76-41267fa9643b"));
                list.Add(SetDef(contextGuid, "f4c15017-db3c-4bbe-bd9f-aae58310ffe7", "جاجرم", "978bde86-9e17-4378-8b76-41267fa9643b"));
                list.Add(SetDef(contextGuid, "a1d168c8-0d3f-4b68-99b3-56ae6ce7f893", "گرمه", "978bde86-9e17-4378-8b76-41267fa9643b"));
                // Thirteenth run: 27 entries with parent 26f7b941-…, at indices 167 to 193. After
                // this run the list length is 194.
                list.Add(SetDef(contextGuid, "bc6fced2-ba59-4abb-8f2b-c0d53b82eb27", "اهواز", "26f7b941-65a6-4646-ad58-4ad19947d105"));
                list.Add(SetDef(contextGuid, "5d6582f4-44a1-4a73-94d2-44822f52280d", "دزفول", "26f7b941-65a6-4646-ad58-4ad19947d105"));
                list.Add(SetDef(contextGuid, "6a25442a-25a2-4736-adb2-6e5acde20e29", "آبادان", "26f7b941-65a6-4646-ad58-4ad19947d105"));
                list.Add(SetDef(contextGuid, "41c5e9b1-afe6-46fe-a67c-8d262a2da97d", "بندر ماهشهر", "26f7b941-65a6-4646-ad58-4ad19947d105"));
                list.Add(SetDef(contextGuid, "eeacbb7a-3d7e-44ca-9076-d92ab22e829f", "شوش", "26f7b941-65a6-4646-ad58-4ad19947d105"));
                list.Add(SetDef(contextGuid, "42c279c7-9136-4d88-939a-7dac9545cd28", "ایذه", "26f7b941-65a6-4646-ad58-4ad19947d105"));
                list.Add(SetDef(contextGuid, "6249393b-c8c6-41bf-9625-55e72e5cbfd1", "شوشتر", "26f7b941-65a6-4646-ad58-4ad19947d105"));
                list.Add(SetDef(contextGuid, "a44c7fd4-832b-4fd9-8fa5-01afc64d6e4e", "بهبهان", "26f7b941-65a6-4646-ad58-4ad19947d105"));
                list.Add(SetDef(contextGuid, "bcd5dcf3-a228-410f-9a17-0c4c69fbed36", "اندیمشک", "26f7b941-65a6-4646-ad58-4ad19947d105"));
                list.Add(SetDef(contextGuid, "f021bf3e-9468-43dd-b3f9-d6ed37fc006c", "خرمشهر", "26f7b941-65a6-4646-ad58-4ad19947d105"));
                list.Add(SetDef(contextGuid, "15fbc97d-f6dc-4547-88a6-3b58aebf7efb", "شادگان", "26f7b941-65a6-4646-ad58-4ad19947d105"));
                list.Add(SetDef(contextGuid, "1b7a8416-f006-4e82-8d1a-1d42a008323f", "رامهرمز", "26f7b941-65a6-4646-ad58-4ad19947d105"));
                list.Add(SetDef(contextGuid, "85183b93-041a-450f-88b9-161d2efe9b25", "مسجدسلیمان", "26f7b941-65a6-4646-ad58-4ad19947d105"));
                list.Add(SetDef(contextGuid, "d85644f0-1825-4f7d-af65-487831d3b5b2", "دشت آزادگان", "26f7b941-65a6-4646-ad58-4ad19947d105"));
                list.Add(SetDef(contextGuid, "de19169c-1ecb-4cca-a5c7-2aed26e9d8f9", "کارون", "26f7b941-65a6-4646-ad58-4ad19947d105"));
                list.Add(SetDef(contextGuid, "bef6433f-2fc9-4340-87ea-63f76ece92d1", "باغ ملک", "26f7b941-65a6-4646-ad58-4ad19947d105"));
                list.Add(SetDef(contextGuid, "9ea613c7-d401-43d1-a687-913f638a63d9", "باوی", "26f7b941-65a6-4646-ad58-4ad19947d105"));
                list.Add(SetDef(contextGuid, "0d6a170f-b43d-4305-acd4-eb42ecfabeca", "امیدیه", "26f7b941-65a6-4646-ad58-4ad19947d105"));
                list.Add(SetDef(contextGuid, "ac69fca5-a8a0-4840-81a4-e26becbb5b76", "گتوند", "26f7b941-65a6-4646-ad58-4ad19947d105"));
                list.Add(SetDef(contextGuid, "e3dc9bf9-5a38-4b88-acad-68396f92ab70", "رامشیر", "26f7b941-65a6-4646-ad58-4ad19947d105"));
                list.Add(SetDef(contextGuid, "54465cb9-8949-4e64-b71b-cb6b83d0257f", "حمیدیه", "26f7b941-65a6-4646-ad58-4ad19947d105"));
                list.Add(SetDef(contextGuid, "543f99ed-1f8f-4a92-b122-b67d80701d5b", "اندیکا", "26f7b941-65a6-4646-ad58-4ad19947d105"));
                list.Add(SetDef(contextGuid, "f036ee92-bc31-4dff-86fb-d2e6bc798af3", "هویزه", "26f7b941-65a6-4646-ad58-4ad19947d105"));
                list.Add(SetDef(contextGuid, "7c7d886b-f202-444e-a125-9643b1471129", "هندیجان", "26f7b941-65a6-4646-ad58-4ad19947d105"));
                list.Add(SetDef(contextGuid, "aa86763c-0afa-4fdf-ac7f-c2b2cd485508", "لالی", "26f7b941-65a6-4646-ad58-4ad19947d105"));
                list.Add(SetDef(contextGuid, "2272d46d-7fc0-4f63-be87-b056f994f73c", "هفتکل", "26f7b941-65a6-4646-ad58-4ad19947d105"));
                list.Add(SetDef(contextGuid, "673784db-381e-42b5-9fa1-3b35f93c748c", "آغاجاری", "26f7b941-65a6-4646-ad58-4ad19947d105"));
                // Fourteenth run: 8 entries with parent 1440ac70-…, at indices 194 to 201. Like
                // every run, these items get Level 2 and Code 0; nothing in the data sets these
                // per entry.
                list.Add(SetDef(contextGuid, "23b74940-5e74-45c2-b59f-563c899332d9", "زنجان", "1440ac70-b710-4c53-95e6-bea548773b04"));
                list.Add(SetDef(contextGuid, "a6f21dfa-115b-4641-8a28-ba107e2a5ccf", "خدابنده", "1440ac70-b710-4c53-95e6-bea548773b04"));
                list.Add(SetDef(contextGuid, "7f13323d-0728-4fca-88dd-c619c98b22ba", "ابهر", "1440ac70-b710-4c53-95e6-bea548773b04"));
                list.Add(SetDef(contextGuid, "3fe50350-5c70-4e97-b8db-20ea497e84f0", "خرمدره", "1440ac70-b710-4c53-95e6-bea548773b04"));
                list.Add(SetDef(contextGuid, "70e9c5af-2565-4cc7-84f1-736a537fee71", "طارم", "1440ac70-b710-4c53-95e6-bea548773b04"));
                list.Add(SetDef(contextGuid, "82e25e5c-80f8-465b-9341-b94a48f2eb7c", "ماه نشان", "1440ac70-b710-4c53-95e6-bea548773b04"));
                list.Add(SetDef(contextGuid, "5c579743-fcd2-4647-8443-9fe8409c6a68", "ابجرود", "1440ac70-b710-4c53-95e6-bea548773b04"));
                list.Add(SetDef(contextGuid, "8d50b609-d487-4f0b-bfd0-b9c6d0ac9d0e", "سلطانیه", "1440ac70-b710-4c53-95e6-bea548773b04"));
                // Fifteenth run: 8 entries with parent 3dfa2ba7-…, at indices 202 to 209. The
                // count matches the previous run, but the two runs share no GUIDs.
                list.Add(SetDef(contextGuid, "685bac6b-7e27-4da1-81aa-2e788f5f8448", "سمنان", "3dfa2ba7-becb-4e55-bd4f-f555e390fb57"));
                list.Add(SetDef(contextGuid, "5fe269c6-fce6-4267-affd-9016c082c721", "شاهرود", "3dfa2ba7-becb-4e55-bd4f-f555e390fb57"));
                list.Add(SetDef(contextGuid, "12bc4f6e-430f-41b6-8e74-6b35886444a5", "دامغان", "3dfa2ba7-becb-4e55-bd4f-f555e390fb57"));
                list.Add(SetDef(contextGuid, "f9aaaa32-f564-4523-be0c-41456e662e96", "گرمسار", "3dfa2ba7-becb-4e55-bd4f-f555e390fb57"));
                list.Add(SetDef(contextGuid, "09a0f491-abd5-4da8-9abe-b56dd8ad2c36", "مهدی شهر", "3dfa2ba7-becb-4e55-bd4f-f555e390fb57"));
                list.Add(SetDef(contextGuid, "8e65e3d9-37b3-4825-a493-434ca429c7cd", "میامی", "3dfa2ba7-becb-4e55-bd4f-f555e390fb57"));
                list.Add(SetDef(contextGuid, "a5873ec8-c7ed-4a59-8f9a-c9f657e40c62", "سرخه", "3dfa2ba7-becb-4e55-bd4f-f555e390fb57"));
                list.Add(SetDef(contextGuid, "ec2749dd-c5c5-4ddc-884d-924650e499f1", "آرادان", "3dfa2ba7-becb-4e55-bd4f-f555e390fb57"));
                // Sixteenth run: 19 entries with parent c6e6885b-…, at indices 210 to 228. Each
                // entry's Modified stamp is taken when its own SetDef runs, so stamps within one
                // call can differ slightly from the first entry to the last.
                list.Add(SetDef(contextGuid, "bc48e88c-246e-4466-b570-b2014a2ecd5d", "زاهدان", "c6e6885b-3e77-45bc-9a39-0a0cf42e4836"));
                list.Add(SetDef(contextGuid, "8e1ec71c-400d-4673-a91f-a5f17e5c2c1d", "چابهار", "c6e6885b-3e77-45bc-9a39-0a0cf42e4836"));
                list.Add(SetDef(contextGuid, "9f1e8285-946a-4254-b4c5-e8ade34a6cbf", "ایران شهر", "c6e6885b-3e77-45bc-9a39-0a0cf42e4836"));
                list.Add(SetDef(contextGuid, "1140701e-241d-4810-bffb-1aa63699bb3d", "سراوان", "c6e6885b-3e77-45bc-9a39-0a0cf42e4836"));
                list.Add(SetDef(contextGuid, "56b77513-1f85-47e0-82ab-69f2dfce5e39", "راسک", "c6e6885b-3e77-45bc-9a39-0a0cf42e4836"));
                list.Add(SetDef(contextGuid, "5a58a761-97df-40ad-8dff-df3d7a861951", "خاش", "c6e6885b-3e77-45bc-9a39-0a0cf42e4836"));
                list.Add(SetDef(contextGuid, "a115d49c-7adf-4849-bcfc-d2101304c855", "زابل", "c6e6885b-3e77-45bc-9a39-0a0cf42e4836"));
                list.Add(SetDef(contextGuid, "d96ca050-97f4-4633-a4e2-d1043d16123e", "نیک شهر", "c6e6885b-3e77-45bc-9a39-0a0cf42e4836"));
                list.Add(SetDef(contextGuid, "2642d14f-3309-4077-8d05-f579dc603424", "کنارک", "c6e6885b-3e77-45bc-9a39-0a0cf42e4836"));
                list.Add(SetDef(contextGuid, "38cffdef-5d08-4f2b-827a-a7af4be1892b", "سیب و سوران", "c6e6885b-3e77-45bc-9a39-0a0cf42e4836"));
                list.Add(SetDef(contextGuid, "f6c10b5b-f736-4979-a179-8ba82fc10174", "زهک", "c6e6885b-3e77-45bc-9a39-0a0cf42e4836"));
                list.Add(SetDef(contextGuid, "24b935d7-2d09-4d89-89c6-263102991a72", "مهرستان", "c6e6885b-3e77-45bc-9a39-0a0cf42e4836"));
                list.Add(SetDef(contextGuid, "2de8e41f-2b79-4006-a787-8b9ff86f1e3d", "دلگان", "c6e6885b-3e77-45bc-9a39-0a0cf42e4836"));
                list.Add(SetDef(contextGuid, "2a8f5a29-fa7c-4793-b268-41476623de19", "هیرمند", "c6e6885b-3e77-45bc-9a39-0a0cf42e4836"));
                list.Add(SetDef(contextGuid, "85f120cc-14ad-4b73-b25c-41c181de73dd", "قصرقند", "c6e6885b-3e77-45bc-9a39-0a0cf42e4836"));
                list.Add(SetDef(contextGuid, "d5dc365d-905d-4570-828b-6a196bedb712", "فنوج", "c6e6885b-3e77-45bc-9a39-0a0cf42e4836"));
                list.Add(SetDef(contextGuid, "409c974c-c1eb-4f5b-803b-d9d6117f2efe", "نیمروز", "c6e6885b-3e77-45bc-9a39-0a0cf42e4836"));
                list.Add(SetDef(contextGuid, "36f7a567-7218-47b1-90f4-33744ac43122", "میرجاوه", "c6e6885b-3e77-45bc-9a39-0a0cf42e4836"));
                list.Add(SetDef(contextGuid, "b2551e09-cd98-4d82-a733-ce27dfc67873", "هامون", "c6e6885b-3e77-45bc-9a39-0a0cf42e4836"));
                // Seventeenth run, the largest: 29 entries with parent 35c9ed77-…, at indices 229
                // to 257. After it the list holds 258 elements.
                list.Add(SetDef(contextGuid, "f152b99c-acb7-459e-841e-e83f85cf4e32", "شیراز", "35c9ed77-2a7c-46bc-b5d6-990aa93f30a2"));
                list.Add(SetDef(contextGuid, "311eeeb4-48b0-4239-a667-26a40756a36f", "مرودشت", "35c9ed77-2a7c-46bc-b5d6-990aa93f30a2"));
                list.Add(SetDef(contextGuid, "ee0b4a12-bf0d-4ef7-9f4e-da13e8964ac7", "کازرون", "35c9ed77-2a7c-46bc-b5d6-990aa93f30a2"));
                list.Add(SetDef(contextGuid, "da9dfd56-1836-41d8-8be6-6779b7903160", "جهرم", "35c9ed77-2a7c-46bc-b5d6-990aa93f30a2"));
                list.Add(SetDef(contextGuid, "d645570d-5cd8-495a-94e7-5d0a5222baa7", "لارستان", "35c9ed77-2a7c-46bc-b5d6-990aa93f30a2"));
                list.Add(SetDef(contextGuid, "0631acba-8312-451c-8b6a-664e5cb8814c", "فسا", "35c9ed77-2a7c-46bc-b5d6-990aa93f30a2"));
                list.Add(SetDef(contextGuid, "d2fa15ae-02ba-460e-a8bc-b625312db38f", "داراب", "35c9ed77-2a7c-46bc-b5d6-990aa93f30a2"));
                list.Add(SetDef(contextGuid, "c4af87e5-346e-4a3e-9a0b-06f51f8e4b0d", "فیروزآباد", "35c9ed77-2a7c-46bc-b5d6-990aa93f30a2"));
                list.Add(SetDef(contextGuid, "d330cd80-b847-41f4-a810-4bdc84fb381d", "ممسنی", "35c9ed77-2a7c-46bc-b5d6-990aa93f30a2"));
                list.Add(SetDef(contextGuid, "9779c683-0f0a-4e0c-8fac-fb710f52de3e", "نی ریز", "35c9ed77-2a7c-46bc-b5d6-990aa93f30a2"));
                list.Add(SetDef(contextGuid, "d357ef47-4f4d-4379-840e-715aaea4b324", "آباده", "35c9ed77-2a7c-46bc-b5d6-990aa93f30a2"));
                list.Add(SetDef(contextGuid, "ea9e39c8-4f43-4264-a059-3f6bdba3c182", "اقلید", "35c9ed77-2a7c-46bc-b5d6-990aa93f30a2"));
                list.Add(SetDef(contextGuid, "be9cd884-02e3-4c39-bab5-985c110ecceb", "لامرد", "35c9ed77-2a7c-46bc-b5d6-990aa93f30a2"));
                list.Add(SetDef(contextGuid, "e1418834-2f6a-4d1f-a969-7e94561b3450", "سپیدان", "35c9ed77-2a7c-46bc-b5d6-990aa93f30a2"));
                list.Add(SetDef(contextGuid, "e9dec608-f8a7-418f-b127-b880fd1b6c29", "کوار", "35c9ed77-2a7c-46bc-b5d6-990aa93f30a2"));
                list.Add(SetDef(contextGuid, "1773a890-e12c-4258-b29a-fa1ed223b64e", "زرین دشت", "35c9ed77-2a7c-46bc-b5d6-990aa93f30a2"));
                list.Add(SetDef(contextGuid, "f6b08bc4-0dc9-4db0-a096-249218f9c0c4", "قبر و کارزین", "35c9ed77-2a7c-46bc-b5d6-990aa93f30a2"));
                list.Add(SetDef(contextGuid, "03de1aa8-93fa-4542-9e75-d9dab02288c2", "استهبان", "35c9ed77-2a7c-46bc-b5d6-990aa93f30a2"));
                list.Add(SetDef(contextGuid, "91b44e3c-2563-40a9-b240-24734d53eefd", "مهر", "35c9ed77-2a7c-46bc-b5d6-990aa93f30a2"));
                list.Add(SetDef(contextGuid, "831a6185-dbb5-4c99-a90e-8a400c0b3a17", "خرامه", "35c9ed77-2a7c-46bc-b5d6-990aa93f30a2"));
                list.Add(SetDef(contextGuid, "b8932511-aea2-460f-b1ff-fd7b9d463ca4", "گراش", "35c9ed77-2a7c-46bc-b5d6-990aa93f30a2"));
                list.Add(SetDef(contextGuid, "b47370ff-7017-49c0-a093-fa26664ef73a", "خرم بید", "35c9ed77-2a7c-46bc-b5d6-990aa93f30a2"));
                list.Add(SetDef(contextGuid, "6579c722-38a7-4fd2-94de-609f0923680b", "بوانات", "35c9ed77-2a7c-46bc-b5d6-990aa93f30a2"));
                list.Add(SetDef(contextGuid, "a0b14508-c217-4038-bf2b-df1e617ec52f", "فراشبند", "35c9ed77-2a7c-46bc-b5d6-990aa93f30a2"));
                list.Add(SetDef(contextGuid, "daf9463f-f8ea-411e-88d9-7fb2294853ee", "رستم", "35c9ed77-2a7c-46bc-b5d6-990aa93f30a2"));
                list.Add(SetDef(contextGuid, "08db0ef4-3d78-46f3-b5cb-aae6bec0dc29", "ارسنجان", "35c9ed77-2a7c-46bc-b5d6-990aa93f30a2"));
                list.Add(SetDef(contextGuid, "8389e3f6-1431-4d29-bd34-9598c6b82879", "خنج", "35c9ed77-2a7c-46bc-b5d6-990aa93f30a2"));
                list.Add(SetDef(contextGuid, "bccc7563-302c-4c53-a240-de65464badb3", "سروستان", "35c9ed77-2a7c-46bc-b5d6-990aa93f30a2"));
                list.Add(SetDef(contextGuid, "539ea4f0-4337-419b-9808-8ed4607d523f", "پاسارگاد", "35c9ed77-2a7c-46bc-b5d6-990aa93f30a2"));
                // Eighteenth run: 6 entries with parent 0ff879dc-…, at indices 258 to 263. The
                // ParentGuid is copied straight from the third argument, so which entries count as
                // this parent's children depends only on the text written in these calls.
                list.Add(SetDef(contextGuid, "c8d50a98-db42-4612-ad93-0cc6f17d408f", "قزوین", "0ff879dc-7848-4ac4-8a90-59404d21726d"));
                list.Add(SetDef(contextGuid, "74191988-b2cd-480c-8d4b-400cb45b3017", "البرز", "0ff879dc-7848-4ac4-8a90-59404d21726d"));
                list.Add(SetDef(contextGuid, "3aa1a606-ed32-41b8-ae83-b6f2fb14b759", "تاکستان", "0ff879dc-7848-4ac4-8a90-59404d21726d"));
                list.Add(SetDef(contextGuid, "cba9f8eb-4c48-4011-b867-3a13e8319b0b", "بوئین زهرا", "0ff879dc-7848-4ac4-8a90-59404d21726d"));
                list.Add(SetDef(contextGuid, "3c5fea9f-a343-4e7e-8ee1-225101cd7d53", "آبیک", "0ff879dc-7848-4ac4-8a90-59404d21726d"));
                list.Add(SetDef(contextGuid, "bfdcdd07-9a61-4e81-9018-fde2ad44f5a3", "اوج", "0ff879dc-7848-4ac4-8a90-59404d21726d"));
                // Nineteenth run, a single entry: parent e6b0058d-… has exactly one child here, at
                // index 264. A run of one is handled the same way as any other, because SetDef has
                // no notion of runs.
                list.Add(SetDef(contextGuid, "03a5f19f-a1c8-468c-9729-a46e260fce0b", "قم", "e6b0058d-71f1-4af5-a4ce-49f6d92dee9d"));
                // Twentieth run: 10 entries with parent 91c12783-…, at indices 265 to 274. Its
                // parent GUID differs from the single-entry run before it, so the two stay
                // separate groups.
                list.Add(SetDef(contextGuid, "1128cec8-3ed3-48c8-ae0d-ad007fa42575", "سنندج", "91c12783-465d-47c1-9bdb-21b952085bef"));
                list.Add(SetDef(contextGuid, "e94ef067-028d-49ce-a508-8cc5071eae3f", "سقز", "91c12783-465d-47c1-9bdb-21b952085bef"));
                list.Add(SetDef(contextGuid, "c9cb08db-72bd-4aee-a201-5a4113cec806", "مریوان", "91c12783-465d-47c1-9bdb-21b952085bef"));
                list.Add(SetDef(contextGuid, "55e9b912-a7c0-4629-b3bf-6f2a02fcca62", "بانه", "91c12783-465d-47c1-9bdb-21b952085bef"));
                list.Add(SetDef(contextGuid, "8964ce8a-8af9-42c7-a44a-35bc1d071302", "قروه", "91c12783-465d-47c1-9bdb-21b952085bef"));
                list.Add(SetDef(contextGuid, "78ab308c-2cf0-43b0-9e81-66284cfff0fe", "کامپاره", "91c12783-465d-47c1-9bdb-21b952085bef"));
                list.Add(SetDef(contextGuid, "5967d17c-20b4-4eb1-9e0c-29a9fb07c08c", "بیجار", "91c12783-465d-47c1-9bdb-21b952085bef"));
                list.Add(SetDef(contextGuid, "9f0ad1ee-9b1b-4c67-9b3f-e0ef3539a6df", "دیوان دره", "91c12783-465d-47c1-9bdb-21b952085bef"));
                list.Add(SetDef(contextGuid, "c7fa4e2d-3cbd-4788-b46b-135e070d9fbe", "دهگلان", "91c12783-465d-47c1-9bdb-21b952085bef"));
                list.Add(SetDef(contextGuid, "2dce55a3-23cd-423a-8858-a05feb4bec60", "سروآباد", "91c12783-465d-47c1-9bdb-21b952085bef"));
                // Twenty-first run: 23 entries with parent 1c411e20-…, at indices 275 to 297.
                // After it the list length is 298.
                list.Add(SetDef(contextGuid, "41e05784-a3aa-4e07-936f-4d7d3f35db72", "کرمان", "1c411e20-cc85-49dc-999e-873df23bee66"));
                list.Add(SetDef(contextGuid, "89ba9b7b-264f-42d5-a5d4-ba38b54bd1cb", "سیرجان", "1c411e20-cc85-49dc-999e-873df23bee66"));
                list.Add(SetDef(contextGuid, "3027d0e8-077c-418d-ad87-91092e582957", "رفسنجان", "1c411e20-cc85-49dc-999e-873df23bee66"));
                list.Add(SetDef(contextGuid, "9a53acb3-4fde-4a7e-a7e7-9892ed3fa4a9", "جیرفت", "1c411e20-cc85-49dc-999e-873df23bee66"));
                list.Add(SetDef(contextGuid, "02a9051c-a7a4-482b-a74c-000425ee8567", "بم", "1c411e20-cc85-49dc-999e-873df23bee66"));
                list.Add(SetDef(contextGuid, "577980f2-3c02-4271-accd-faa721371fa3", "زرند", "1c411e20-cc85-49dc-999e-873df23bee66"));
                list.Add(SetDef(contextGuid, "f0bccd04-099c-4b0e-a9ed-456d7a0571ee", "رودبار جنوب", "1c411e20-cc85-49dc-999e-873df23bee66"));
                list.Add(SetDef(contextGuid, "8b50c30a-bf08-4356-8fdd-4362244ceae3", "شهر بابک", "1c411e20-cc85-49dc-999e-873df23bee66"));
                list.Add(SetDef(contextGuid, "718f2b63-4673-4aed-ae39-80aaee7cc51b", "کهنوج", "1c411e20-cc85-49dc-999e-873df23bee66"));
                list.Add(SetDef(contextGuid, "c70be1de-648d-4e70-86a8-e0ec26bb1bb4", "ریگان", "1c411e20-cc85-49dc-999e-873df23bee66"));
                list.Add(SetDef(contextGuid, "8a3aa473-4528-43a9-9280-641a41030444", "بافت", "1c411e20-cc85-49dc-999e-873df23bee66"));
                list.Add(SetDef(contextGuid, "10e17f3e-e17a-4bfc-82b0-42f74dde6187", "عنبرآباد", "1c411e20-cc85-49dc-999e-873df23bee66"));
                list.Add(SetDef(contextGuid, "975d901b-ecd8-4a15-bd52-c44fa63aad38", "بردسیر", "1c411e20-cc85-49dc-999e-873df23bee66"));
                list.Add(SetDef(contextGuid, "6d631a9f-5e9f-4547-964b-1d5d68a6fc52", "قلعه گنج", "1c411e20-cc85-49dc-999e-873df23bee66"));
                list.Add(SetDef(contextGuid, "8e626728-40c3-479e-8165-47ff976e1839", "فهرج", "1c411e20-cc85-49dc-999e-873df23bee66"));
                list.Add(SetDef(contextGuid, "220aa947-9b02-48e1-bb73-f66122e75026", "منوجان", "1c411e20-cc85-49dc-999e-873df23bee66"));
                list.Add(SetDef(contextGuid, "0701037f-5d8a-4106-a40d-d43877053a30", "نرماشیر", "1c411e20-cc85-49dc-999e-873df23bee66"));
                list.Add(SetDef(contextGuid, "d4452ed5-ff08-45ff-87fa-f4d54f202d3d", "راور", "1c411e20-cc85-49dc-999e-873df23bee66"));
                list.Add(SetDef(contextGuid, "d56a140d-1687-4fcc-8368-401ca36bab6c", "ارزوئیه", "1c411e20-cc85-49dc-999e-873df23bee66"));
                list.Add(SetDef(contextGuid, "4acd1f05-824f-4f2e-9594-138899748d43", "انار", "1c411e20-cc85-49dc-999e-873df23bee66"));
                list.Add(SetDef(contextGuid, "ba8b9d51-f547-4de7-a3a6-dd945bc39902", "رابر", "1c411e20-cc85-49dc-999e-873df23bee66"));
                list.Add(SetDef(contextGuid, "f33c33ff-cded-4f66-add5-f5c2d72044a0", "فاریاب", "1c411e20-cc85-49dc-999e-873df23bee66"));
                list.Add(SetDef(contextGuid, "f1fe9787-4d4d-48fa-9b77-98c6efbfe3b1", "کوهبنان", "1c411e20-cc85-49dc-999e-873df23bee66"));
                // Twenty-second run: 14 entries with parent bc5b798b-…, at indices 298 to 311.
                // Several names contain spaces; Name is taken as given, with no trimming.
                list.Add(SetDef(contextGuid, "7636727f-b57f-43e7-8454-fe20f8423cb2", "کرمانشاه", "bc5b798b-4d53-4fc6-a656-a5ce020200fc"));
                list.Add(SetDef(contextGuid, "07ae4e4b-f084-43ac-bb09-8b661a132f5e", "اسلام آباد غرب", "bc5b798b-4d53-4fc6-a656-a5ce020200fc"));
                list.Add(SetDef(contextGuid, "b042c8df-1e63-4ea8-93f9-e0c513bf9403", "سرپل ذهاب", "bc5b798b-4d53-4fc6-a656-a5ce020200fc"));
                list.Add(SetDef(contextGuid, "110c9989-9c66-47fa-b1ff-4f4c4737856b", "سنقر", "bc5b798b-4d53-4fc6-a656-a5ce020200fc"));
                list.Add(SetDef(contextGuid, "ddfbfc5c-e1db-44d0-b029-c289143e5bf2", "هرسین", "bc5b798b-4d53-4fc6-a656-a5ce020200fc"));
                list.Add(SetDef(contextGuid, "9ade9999-d5d2-4f5b-bb2b-dcc11958fee0", "کنگاور", "bc5b798b-4d53-4fc6-a656-a5ce020200fc"));
                list.Add(SetDef(contextGuid, "79feb968-df2d-4240-8f0f-117cad2fe9cc", "جوانرود", "bc5b798b-4d53-4fc6-a656-a5ce020200fc"));
                list.Add(SetDef(contextGuid, "f8f2687a-0f31-4644-bba1-a6c8b76c7654", "صحنه", "bc5b798b-4d53-4fc6-a656-a5ce020200fc"));
                list.Add(SetDef(contextGuid, "df013acb-4b1f-4af7-926d-e74424c2b4a1", "پاوه", "bc5b798b-4d53-4fc6-a656-a5ce020200fc"));
                list.Add(SetDef(contextGuid, "fc979a4d-aa4d-435d-89c0-c13b437f7867", "گیلانغرب", "bc5b798b-4d53-4fc6-a656-a5ce020200fc"));
                list.Add(SetDef(contextGuid, "f2612ee9-a14e-4890-88d8-2138ee5aad29", "روانسر", "bc5b798b-4d53-4fc6-a656-a5ce020200fc"));
                list.Add(SetDef(contextGuid, "1a84946f-9e77-40d4-add5-d36569712914", "دالاهو", "bc5b798b-4d53-4fc6-a656-a5ce020200fc"));
                list.Add(SetDef(contextGuid, "b32e054c-dee4-4f1a-bcfd-1917357747e0", "قصرشیرین", "bc5b798b-4d53-4fc6-a656-a5ce020200fc"));
                list.Add(SetDef(contextGuid, "3a772ab4-34e1-4a8f-ad85-e120e14ad961", "ثلاث باباجانی", "bc5b798b-4d53-4fc6-a656-a5ce020200fc"));
                // Twenty-third run: 8 entries with parent e066670d-…, at indices 312 to 319.
                list.Add(SetDef(contextGuid, "982f4c55-459a-40b6-93be-b92d1958042e", "بویراحمد", "e066670d-4e12-4624-a4c0-0dff93076a0f"));
                list.Add(SetDef(contextGuid, "642d2157-43c5-4822-89cc-d6ffee7420dc", "کهگیلویه", "e066670d-4e12-4624-a4c0-0dff93076a0f"));
                list.Add(SetDef(contextGuid, "c1a0e3bd-ce56-4822-b120-c3a4da075b3f", "گچساران", "e066670d-4e12-4624-a4c0-0dff93076a0f"));
                list.Add(SetDef(contextGuid, "b44276ba-0e92-45c7-9580-fdd8640f198c", "دنا", "e066670d-4e12-4624-a4c0-0dff93076a0f"));
                list.Add(SetDef(contextGuid, "0f821909-5d40-4486-8452-e761c11d9d4d", "بهمئی", "e066670d-4e12-4624-a4c0-0dff93076a0f"));
                list.Add(SetDef(contextGuid, "06801f30-3b85-4642-b7d8-9316b2de5f6c", "چرام", "e066670d-4e12-4624-a4c0-0dff93076a0f"));
                list.Add(SetDef(contextGuid, "60525856-5bc9-4fba-91f7-ef2473c5c266", "لنده", "e066670d-4e12-4624-a4c0-0dff93076a0f"));
                list.Add(SetDef(contextGuid, "bf75d309-d17d-4da6-bfa3-aabf7b546d4e", "باشت", "e066670d-4e12-4624-a4c0-0dff93076a0f"));
                // Twenty-fourth run: 14 entries with parent f0051512-…, at indices 320 to 333. Its
                // count equals the twenty-second run's; the coincidence carries no meaning in the
                // code.
                list.Add(SetDef(contextGuid, "4a4d3fb7-553e-4e37-bde5-dbd714ac2abc", "گرگان", "f0051512-86ae-4015-9d6c-5ced348e6cd1"));
                list.Add(SetDef(contextGuid, "9f536a0f-ff9b-4def-9370-e4de03c3a05c", "گنبدکاووس", "f0051512-86ae-4015-9d6c-5ced348e6cd1"));
                list.Add(SetDef(contextGuid, "90473ed4-af40-4123-9eab-f4b74318a241", "علی آباد", "f0051512-86ae-4015-9d6c-5ced348e6cd1"));
                list.Add(SetDef(contextGuid, "5e76fab6-dbc4-4520-9e19-3807dea7255c", "آق قلا", "f0051512-86ae-4015-9d6c-5ced348e6cd1"));
                list.Add(SetDef(contextGuid, "f890cf58-f1fe-4b83-b329-00e75b3f5b8e", "کلاله", "f0051512-86ae-4015-9d6c-5ced348e6cd1"));
                list.Add(SetDef(contextGuid, "7403aaae-58c1-47d7-ad8a-d0f91a7e39cc", "آزادشهر", "f0051512-86ae-4015-9d6c-5ced348e6cd1"));
                list.Add(SetDef(contextGuid, "0aa33e69-1593-4259-b456-fb02860f0598", "رامیان", "f0051512-86ae-4015-9d6c-5ced348e6cd1"));
                list.Add(SetDef(contextGuid, "b5e8daba-d537-4d07-9cd3-806ae91de2f7", "ترکمن", "f0051512-86ae-4015-9d6c-5ced348e6cd1"));
                list.Add(SetDef(contextGuid, "dde4595a-6eb9-447f-8a38-2164bf4d4cda", "مینودشت", "f0051512-86ae-4015-9d6c-5ced348e6cd1"));
                list.Add(SetDef(contextGuid, "86091842-421b-4571-b897-6942a024ee1f", "کردکوی", "f0051512-86ae-4015-9d6c-5ced348e6cd1"));
                list.Add(SetDef(contextGuid, "fe2e52fe-9da3-464c-9e31-7a9468488812", "گمیشان", "f0051512-86ae-4015-9d6c-5ced348e6cd1"));
                list.Add(SetDef(contextGuid, "da10c507-8993-40c8-b0f6-35cd83f22bbb", "گالیکش", "f0051512-86ae-4015-9d6c-5ced348e6cd1"));
                list.Add(SetDef(contextGuid, "6d616cad-10e7-4cfe-8a11-267817e2cdd5", "مراوه تپه", "f0051512-86ae-4015-9d6c-5ced348e6cd1"));
                list.Add(SetDef(contextGuid, "dc500ebe-c085-4a7d-869d-9f05790f39b9", "بندرگز", "f0051512-86ae-4015-9d6c-5ced348e6cd1"));
                // Twenty-fifth run: 16 entries with parent 844328dc-…, at indices 334 to 349.
                // After it the list holds 350 elements.
                list.Add(SetDef(contextGuid, "b21228a4-a64a-4faf-b6a7-33ba7fe664e2", "رشت", "844328dc-98fa-468d-bee0-c05fcf5474b2"));
                list.Add(SetDef(contextGuid, "ff3c0e9a-9035-45cd-b2da-bd38872c95b6", "تالش", "844328dc-98fa-468d-bee0-c05fcf5474b2"));
                list.Add(SetDef(contextGuid, "22fe6501-f32e-45ae-8deb-1888009fc4d0", "لاهیجان", "844328dc-98fa-468d-bee0-c05fcf5474b2"));
                list.Add(SetDef(contextGuid, "32a086bf-576c-409a-b80d-d08935b2d1e4", "رودسر", "844328dc-98fa-468d-bee0-c05fcf5474b2"));
                list.Add(SetDef(contextGuid, "a37335e0-b87e-4b46-9804-121f5394ff7d", "لنگرود", "844328dc-98fa-468d-bee0-c05fcf5474b2"));
                list.Add(SetDef(contextGuid, "3845a777-e09f-43ba-ad1e-5927e305c84e", "بندرانزلی", "844328dc-98fa-468d-bee0-c05fcf5474b2"));
                list.Add(SetDef(contextGuid, "692997b5-16f5-430e-a90c-b150e565107f", "صومعه سرا", "844328dc-98fa-468d-bee0-c05fcf5474b2"));
                list.Add(SetDef(contextGuid, "6a90ca9b-558a-4a4c-8312-349d858c9a31", "آستانه اشرفیه", "844328dc-98fa-468d-bee0-c05fcf5474b2"));
                list.Add(SetDef(contextGuid, "2e9acd53-ff91-48a7-b75e-a85c1b2ffa16", "رودبار", "844328dc-98fa-468d-bee0-c05fcf5474b2"));
                list.Add(SetDef(contextGuid, "38ca65df-2b82-4fa6-8f10-4ebb6cbc763a", "فومن", "844328dc-98fa-468d-bee0-c05fcf5474b2"));
                list.Add(SetDef(contextGuid, "35e6eb3f-3a6f-43b7-82be-4af30faa513e", "آستارا", "844328dc-98fa-468d-bee0-c05fcf5474b2"));
                list.Add(SetDef(contextGuid, "d3885922-f962-46f3-9afc-1ee45cc248a1", "رضوان شهر", "844328dc-98fa-468d-bee0-c05fcf5474b2"));
                list.Add(SetDef(contextGuid, "2d16034a-4111-450c-9a50-27b5d3f3bcda", "شفت", "844328dc-98fa-468d-bee0-c05fcf5474b2"));
                list.Add(SetDef(contextGuid, "ebcf9051-7df7-4bb3-94a1-352767776d16", "ماسال", "844328dc-98fa-468d-bee0-c05fcf5474b2"));
                list.Add(SetDef(contextGuid, "66187f1d-c900-4eed-9f06-f21622660ca5", "سیاهکل", "844328dc-98fa-468d-bee0-c05fcf5474b2"));
                list.Add(SetDef(contextGuid, "f7a9be13-c463-4859-a925-c926f2421665", "املش", "844328dc-98fa-468d-bee0-c05fcf5474b2"));
                // Twenty-sixth run: 11 entries with parent 09357331-…, at indices 350 to 360.
                list.Add(SetDef(contextGuid, "70602ce7-1610-44e8-81be-4afafddb17c4", "خرم آباد", "09357331-5c45-41f7-92c8-a56a577e1baf"));
                list.Add(SetDef(contextGuid, "164dab89-4758-4fac-8c60-f719d9dbee3f", "بروجرد", "09357331-5c45-41f7-92c8-a56a577e1baf"));
                list.Add(SetDef(contextGuid, "46d1d4c9-0cb3-456e-8a1a-466e15ed31db", "دورود", "09357331-5c45-41f7-92c8-a56a577e1baf"));
                list.Add(SetDef(contextGuid, "6f015dba-8375-443d-9abf-70323cd16f99", "کوهدشت", "09357331-5c45-41f7-92c8-a56a577e1baf"));
                list.Add(SetDef(contextGuid, "2e4bb061-8698-4042-b60b-09bfff3f2ca8", "دلفان", "09357331-5c45-41f7-92c8-a56a577e1baf"));
                list.Add(SetDef(contextGuid, "a2f0f91a-a7bc-46bd-98ff-a406b2daed4c", "الیگودرز", "09357331-5c45-41f7-92c8-a56a577e1baf"));
                list.Add(SetDef(contextGuid, "8adc3c4e-81ea-431c-b05d-e0d68c999d83", "سلسله", "09357331-5c45-41f7-92c8-a56a577e1baf"));
                list.Add(SetDef(contextGuid, "1c31c071-754d-438d-86e7-bfc73dfd89a4", "ازنا", "09357331-5c45-41f7-92c8-a56a577e1baf"));
                list.Add(SetDef(contextGuid, "68424a8d-5b13-4e17-b078-a8f5ab607eee", "پلدختر", "09357331-5c45-41f7-92c8-a56a577e1baf"));
                list.Add(SetDef(contextGuid, "acdc37b6-40df-4bf8-a80b-4ab7e4fd4c64", "دوره", "09357331-5c45-41f7-92c8-a56a577e1baf"));
                list.Add(SetDef(contextGuid, "95a3c57d-63c7-4341-81c7-e410ae83e3db", "رومشکان", "09357331-5c45-41f7-92c8-a56a577e1baf"));
                // Twenty-seventh run: 22 entries with parent 4ae51e47-…, at indices 361 to 382.
                // Some names in this run differ from each other only by an added word. They are
                // still distinct strings with distinct Guid values, so nothing here merges them.
                list.Add(SetDef(contextGuid, "6e403369-1517-4d47-b791-2f2b4ef0bcbb", "بابل", "4ae51e47-da3a-4fca-aec5-4627e5ae6be1"));
                list.Add(SetDef(contextGuid, "66253628-95e4-4cd4-b435-6a2c176de328", "ساری", "4ae51e47-da3a-4fca-aec5-4627e5ae6be1"));
                list.Add(SetDef(contextGuid, "f7319fc0-b2aa-461e-a173-94462ec14e88", "آمل", "4ae51e47-da3a-4fca-aec5-4627e5ae6be1"));
                list.Add(SetDef(contextGuid, "e96f9451-faab-4809-be68-8d2bc71342b2", "قائم شهر", "4ae51e47-da3a-4fca-aec5-4627e5ae6be1"));
                list.Add(SetDef(contextGuid, "4669f864-fcdd-4e39-a510-14fb779f7191", "بهشهر", "4ae51e47-da3a-4fca-aec5-4627e5ae6be1"));
                list.Add(SetDef(contextGuid, "9d06490d-8900-4c12-bcfb-096f600efab9", "تنکابل", "4ae51e47-da3a-4fca-aec5-4627e5ae6be1"));
                list.Add(SetDef(contextGuid, "395b6f33-6f1c-49fe-a5ad-b6cb9c213c40", "نوشهر", "4ae51e47-da3a-4fca-aec5-4627e5ae6be1"));
                list.Add(SetDef(contextGuid, "c47a7c20-213b-47b3-95d5-5e92eaba9c46", "بابلسر", "4ae51e47-da3a-4fca-aec5-4627e5ae6be1"));
                list.Add(SetDef(contextGuid, "319cc7f9-f117-4e20-b823-55731e764e98", "نور", "4ae51e47-da3a-4fca-aec5-4627e5ae6be1"));
                list.Add(SetDef(contextGuid, "4cbba2e2-e4cc-4019-9ed8-a0ff5411a3ef", "نکا", "4ae51e47-da3a-4fca-aec5-4627e5ae6be1"));
                list.Add(SetDef(contextGuid, "627eac19-889f-4740-ab34-65ea31338319", "محمودآباد", "4ae51e47-da3a-4fca-aec5-4627e5ae6be1"));
                list.Add(SetDef(contextGuid, "2efa10a4-c00c-4861-a619-9104ed3b1b09", "چالوس", "4ae51e47-da3a-4fca-aec5-4627e5ae6be1"));
                list.Add(SetDef(contextGuid, "455872ef-1797-4739-8c61-52304c1ddcb8", "جویبار", "4ae51e47-da3a-4fca-aec5-4627e5ae6be1"));
                list.Add(SetDef(contextGuid, "22b7838c-d67d-4c3b-b0e2-10e34e5416e8", "رامسر", "4ae51e47-da3a-4fca-aec5-4627e5ae6be1"));
                list.Add(SetDef(contextGuid, "3fc6de65-1fdb-492f-b46b-0233ddd83e86", "فریدونکنار", "4ae51e47-da3a-4fca-aec5-4627e5ae6be1"));
                list.Add(SetDef(contextGuid, "5e6b699a-4afd-4374-b12c-184f9db87e1b", "میاندورود", "4ae51e47-da3a-4fca-aec5-4627e5ae6be1"));
                list.Add(SetDef(contextGuid, "9af52714-8aab-40ef-bac1-80bcbf07cc89", "عباس آباد", "4ae51e47-da3a-4fca-aec5-4627e5ae6be1"));
                list.Add(SetDef(contextGuid, "57fae630-094c-40b2-9175-2fbbed646e25", "سوادکوه", "4ae51e47-da3a-4fca-aec5-4627e5ae6be1"));
                list.Add(SetDef(contextGuid, "ac8bb90d-3d92-4854-a816-b7d8ad5e34e9", "گلوگاه", "4ae51e47-da3a-4fca-aec5-4627e5ae6be1"));
                list.Add(SetDef(contextGuid, "0859710b-08f3-41d6-b2ed-a63cb131ecc9", "سوادکوه شمالی", "4ae51e47-da3a-4fca-aec5-4627e5ae6be1"));
                list.Add(SetDef(contextGuid, "01965a37-29fd-4524-9a08-249ebe8ec199", "کلاردشت", "4ae51e47-da3a-4fca-aec5-4627e5ae6be1"));
                list.Add(SetDef(contextGuid, "5168f69b-5f79-4612-b93d-ff44708eb28e", "سیمرغ", "4ae51e47-da3a-4fca-aec5-4627e5ae6be1"));
                // Twenty-eighth run: 12 entries with parent ad1ac1f1-…, at indices 383 to 394.
                list.Add(SetDef(contextGuid, "712c399d-7c7f-45a9-a957-751184c62937", "اراک", "ad1ac1f1-5c07-4853-9989-1f73ad034a31"));
                list.Add(SetDef(contextGuid, "14bcad7b-462f-49a4-8142-8acc964d09ef", "ساوه", "ad1ac1f1-5c07-4853-9989-1f73ad034a31"));
                list.Add(SetDef(contextGuid, "f77d3e09-7bb6-46d0-9f05-7329b2b1a63f", "شازند", "ad1ac1f1-5c07-4853-9989-1f73ad034a31"));
                list.Add(SetDef(contextGuid, "438e1b4f-99bb-4c16-98f4-a66842fd0a3e", "خمین", "ad1ac1f1-5c07-4853-9989-1f73ad034a31"));
                list.Add(SetDef(contextGuid, "7cb57800-fda6-4513-8757-f9ec6a78f968", "زرندیه", "ad1ac1f1-5c07-4853-9989-1f73ad034a31"));
                list.Add(SetDef(contextGuid, "21835690-7cfd-4603-a3cc-78bfd2130614", "محلات", "ad1ac1f1-5c07-4853-9989-1f73ad034a31"));
                list.Add(SetDef(contextGuid, "df967208-87ca-4860-a6da-5743bb61c991", "خنداب", "ad1ac1f1-5c07-4853-9989-1f73ad034a31"));
                list.Add(SetDef(contextGuid, "34411889-a1dc-4cda-9bdd-94077a38178b", "دلیجان", "ad1ac1f1-5c07-4853-9989-1f73ad034a31"));
                list.Add(SetDef(contextGuid, "55e394a1-687d-4db6-ace9-c5de7b9b5cb5", "کمیجان", "ad1ac1f1-5c07-4853-9989-1f73ad034a31"));
                list.Add(SetDef(contextGuid, "36c7ce29-6e2c-4b7e-b798-efef542cd1d0", "فراهان", "ad1ac1f1-5c07-4853-9989-1f73ad034a31"));
                list.Add(SetDef(contextGuid, "9f5b3a42-4ce4-4e5f-8974-c165c728441f", "تفرش", "ad1ac1f1-5c07-4853-9989-1f73ad034a31"));
                list.Add(SetDef(contextGuid, "ec43f0b8-ac0a-4d88-99ad-091f87c2a1a3", "آشتیان", "ad1ac1f1-5c07-4853-9989-1f73ad034a31"));
                // Twenty-ninth run: 13 entries with parent 6c92f484-…, at indices 395 to 407.
                // After it the list holds 408 elements; the blank line that follows has no effect
                // on the list.
                list.Add(SetDef(contextGuid, "90fde1f2-ef8f-4bf2-b8af-29ee05ab641d", "بندرعباس", "6c92f484-3557-48eb-b742-07f0a4d9eed9"));
                list.Add(SetDef(contextGuid, "4def804e-2495-4542-a2cf-44d3db8d40b2", "میناب", "6c92f484-3557-48eb-b742-07f0a4d9eed9"));
                list.Add(SetDef(contextGuid, "9f041b99-5e0a-40df-bff4-93837ba050c0", "بندرلنگه", "6c92f484-3557-48eb-b742-07f0a4d9eed9"));
                list.Add(SetDef(contextGuid, "06d22c5a-757d-45b5-ab03-21d30d4d38ba", "قشم", "6c92f484-3557-48eb-b742-07f0a4d9eed9"));
                list.Add(SetDef(contextGuid, "4c2cebbc-51d0-43ef-877f-1dbb73b0b2d9", "رودان", "6c92f484-3557-48eb-b742-07f0a4d9eed9"));
                list.Add(SetDef(contextGuid, "76f826a5-cf21-41ce-acba-635b1d23171f", "بستک", "6c92f484-3557-48eb-b742-07f0a4d9eed9"));
                list.Add(SetDef(contextGuid, "b23bc406-9a01-4124-8fb1-7129d095918a", "حاجی آباد", "6c92f484-3557-48eb-b742-07f0a4d9eed9"));
                list.Add(SetDef(contextGuid, "9f44c2a5-ba8f-4d46-9ec8-277676e86bda", "جاسک", "6c92f484-3557-48eb-b742-07f0a4d9eed9"));
                list.Add(SetDef(contextGuid, "fe9b46ed-f1b7-4448-8fff-3d5980232e2f", "خمیر", "6c92f484-3557-48eb-b742-07f0a4d9eed9"));
                list.Add(SetDef(contextGuid, "7efabd38-7b24-4619-8841-38d9ce646623", "پارسیان", "6c92f484-3557-48eb-b742-07f0a4d9eed9"));
                list.Add(SetDef(contextGuid, "0b00f357-2ee4-44b6-ae88-2269098f026e", "سیربک", "6c92f484-3557-48eb-b742-07f0a4d9eed9"));
                list.Add(SetDef(contextGuid, "a4d95a50-0940-487d-9548-6700064ca244", "بشاگرد", "6c92f484-3557-48eb-b742-07f0a4d9eed9"));
                list.Add(SetDef(contextGuid, "5218b932-d704-40e7-a4d7-ffd4ff383df8", "ابوموسی", "6c92f484-3557-48eb-b742-07f0a4d9eed9"));
                
                // Thirtieth run: 9 entries with parent ecdcce7d-…, at indices 408 to 416. Blank
                // lines around this run only separate the source text and do not change the order.
                list.Add(SetDef(contextGuid, "313095ca-dc1d-4701-a5c7-9c67eddd4e13", "همدان", "ecdcce7d-2940-4532-b5ec-6790d9ae45a1"));
                list.Add(SetDef(contextGuid, "af55a94e-c70a-45ae-ac00-e485c3ac7ca3", "ملابر", "ecdcce7d-2940-4532-b5ec-6790d9ae45a1"));
                list.Add(SetDef(contextGuid, "aa9d32c5-c0a8-4fa2-b007-15410853d794", "نهاوند", "ecdcce7d-2940-4532-b5ec-6790d9ae45a1"));
                list.Add(SetDef(contextGuid, "de27ecd0-c50d-4fae-9cab-63a83c122c5c", "کبودرآهنگ", "ecdcce7d-2940-4532-b5ec-6790d9ae45a1"));
                list.Add(SetDef(contextGuid, "add90b19-ae4c-4577-8726-0ff80919e358", "بهار", "ecdcce7d-2940-4532-b5ec-6790d9ae45a1"));
                list.Add(SetDef(contextGuid, "4ae1f327-11a2-40db-a586-ed242ed5158a", "رزن", "ecdcce7d-2940-4532-b5ec-6790d9ae45a1"));
                list.Add(SetDef(contextGuid, "be7ac26b-243a-4bb3-910c-850df562e499", "تویسرکان", "ecdcce7d-2940-4532-b5ec-6790d9ae45a1"));
                list.Add(SetDef(contextGuid, "ab665b68-140b-434b-990e-9d2bd405dbe3", "اسدآباد", "ecdcce7d-2940-4532-b5ec-6790d9ae45a1"));
                list.Add(SetDef(contextGuid, "5cf9b550-788f-4713-914c-8f07450c2d10", "فامنین", "ecdcce7d-2940-4532-b5ec-6790d9ae45a1"));


                // Thirty-first and last run: 10 entries with parent d07a2d73-…, at indices 417 to
                // 426.
                list.Add(SetDef(contextGuid, "463c15db-8e28-4c7c-a6d1-090bbc71b8f0", "یزد", "d07a2d73-affb-4580-aa56-e84d11cf0401"));
                list.Add(SetDef(contextGuid, "ce18a6cf-1fd7-4fee-bc44-91a716d53257", "میبد", "d07a2d73-affb-4580-aa56-e84d11cf0401"));
                list.Add(SetDef(contextGuid, "8f9817fc-702d-495b-b735-7d518701c6ad", "اردکان", "d07a2d73-affb-4580-aa56-e84d11cf0401"));
                list.Add(SetDef(contextGuid, "0de46951-b3c5-46e9-b585-224d204d63e9", "مهریز", "d07a2d73-affb-4580-aa56-e84d11cf0401"));
                list.Add(SetDef(contextGuid, "f4477bbd-a4c9-495a-bac3-917905f93e8c", "ابرکوه", "d07a2d73-affb-4580-aa56-e84d11cf0401"));
                list.Add(SetDef(contextGuid, "46151165-03b3-4a43-9f60-b6b31a03c79b", "بافق", "d07a2d73-affb-4580-aa56-e84d11cf0401"));
                list.Add(SetDef(contextGuid, "cfe8e74a-440d-47aa-8f3c-136b03f1e7dd", "تفت", "d07a2d73-affb-4580-aa56-e84d11cf0401"));
                list.Add(SetDef(contextGuid, "fe0ec5c7-f9cf-4bbc-9e6a-28bbbd6b95ad", "خانم", "d07a2d73-affb-4580-aa56-e84d11cf0401"));
                list.Add(SetDef(contextGuid, "a5fb8f5a-d960-4d56-b3cc-8c51414d36f6", "اشکذر", "d07a2d73-affb-4580-aa56-e84d11cf0401"));
                // Final Add. List.Add accepts null for a reference type, so the count is 427 even
                // when some SetDef calls failed. The last element sits at index 426.
                list.Add(SetDef(contextGuid, "16bf7d53-44f0-42c3-8e68-a0e002fd1c15", "بهاباد", "d07a2d73-affb-4580-aa56-e84d11cf0401"));
                // The returned object is the local list built by this call and is not shared with
                // other callers.
                return list;

            }
            catch (Exception ex)
            {
                // Reached only by an exception that escaped SetDef, for instance one thrown while
                // growing the list. It is logged with an empty string and this method's name, just
                // as SetDef logs its own failures.
                WebErrorLog.Instance.StartLog(ex, "", "ListDefaultData");
                // The partly filled list is dropped and the caller gets null. A caller therefore
                // sees either a 427-element list or null, never a shorter list.
                return null;
            }
        }

    }
}
