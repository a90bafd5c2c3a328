/*
 * Builds an in-memory list of 278 default visitor-area entities, each a fixed name tied to one of
 * seven hard-coded parent GUIDs, and hands it back without saving anything. AddDefaultList calls
 * SetDef once per name; SetDef creates one VisitorAreaBusiness bound to the caller's contextGuid,
 * with a fresh Guid, the parsed parent GUID, the current local time and the same fixed Level,
 * Code, Status and ChangeStatus values. No state is kept between calls, so each call produces new
 * objects with new Guids. Failures are logged through WebErrorLog and turned into null, either for
 * one entry or for the whole list.
 */
using System;
using System.Collections.Generic;

namespace SharedAccEntityFramworkPersistence.Fendador;

/// <summary>
/// Static and stateless: it holds no fields, and its only public entry point is AddDefaultList.
/// Every call rebuilds the full set of default areas from the literals below.
/// </summary>
public static class DefaultAreas
{
    /// <summary>
    /// Creates one area entity for the given context, name and parent GUID string. If construction
    /// or parsing throws, the exception is logged and null is returned, so the caller gets no
    /// exception for a single bad entry. Because cityGuid goes through Guid.Parse, a string that is
    /// not a well-formed GUID takes this null path. All callers in this file pass literal GUID
    /// strings.
    /// </summary>
    static EntityCache.Business.VisitorAreaBusiness? SetDef(string contextGuid, string name, string cityGuid)
    {
        // The try block covers the constructor, every property initializer and Guid.Parse
        // together, so a throw from any of them ends up in the catch block below.
        try
        {
            // contextGuid goes to the constructor, and the initializer then sets the fields.
            // Guid.NewGuid gives each entry its own identity on every call, so two calls produce
            // lists with no Guid in common, even for the same name and parent. DateTime.Now
            // records local time, not UTC, and each entry reads the clock separately. Level, Code
            // and Status are the same constants for every entry, and ChangeStatus marks it New.
            // Description is set to an empty string rather than left null.
            return new EntityCache.Business.VisitorAreaBusiness(contextGuid)
            {
                Name = name,
                Guid = Guid.NewGuid(),
                ParentGuid = Guid.Parse(cityGuid),
                Modified = DateTime.Now,
                Status = true,
                Level = 3,
                Code = 0,
                ChangeStatus = PacketParser.Entities.EntityChangeSt.New,
                Description = ""
            };
        }
        catch (Exception ex)
        {
            // Logs the exception through the shared WebErrorLog singleton and discards whatever
            // StartLog returns, so the method moves straight on to return null.
            _ = PacketParser.Entities.WebErrorLog.Instance.StartLog(ex);
            // Null stands for a failed entry. AddDefaultList adds this value to its list like any
            // other, so that slot holds null.
            return null;
        }
    }


    /// <summary>
    /// Returns the complete default area set in a fixed order: seven groups, one per parent GUID,
    /// each added in full before the next begins. Every element comes from SetDef with the same
    /// contextGuid. The list can contain null elements where SetDef failed, and the method itself
    /// returns null if anything escapes to its own catch block. Callers therefore need to handle
    /// both a null list and null entries.
    /// </summary>
    public static List<EntityCache.Business.VisitorAreaBusiness> AddDefaultList(string contextGuid)
    {
        // The outer try only sees exceptions that escape the body itself. SetDef catches its own
        // failures, so this path is separate from the per-entry null case.
        try
        {
            // Uses a collection expression to start empty. The list then grows one entry per Add
            // call to 278 elements, and its position order matches the order written below.
            List<EntityCache.Business.VisitorAreaBusiness> list = [];
            // First group: 31 names under the parent GUID beginning 6276c7a9, at list indices 0 to
            // 30. Some names here also appear under other parents, for example "جلفا", "دولت آباد"
            // and "مولوی". Each copy becomes a separate entity with its own Guid and parent.
            list.Add(
                SetDef(contextGuid, "آتشگاه", "6276c7a9-f6a9-4c0d-9e3c-53d59538bf94"));
            list.Add(
             SetDef(contextGuid, "ابن سینا", "6276c7a9-f6a9-4c0d-9e3c-53d59538bf94"));
            list.Add(
             SetDef(contextGuid, "بزرگمهر", "6276c7a9-f6a9-4c0d-9e3c-53d59538bf94"));
            list.Add(
             SetDef(contextGuid, "بهارستان", "6276c7a9-f6a9-4c0d-9e3c-53d59538bf94"));
            list.Add(
             SetDef(contextGuid, "بیدآباد", "6276c7a9-f6a9-4c0d-9e3c-53d59538bf94"));
            list.Add(
             SetDef(contextGuid, "پروین", "6276c7a9-f6a9-4c0d-9e3c-53d59538bf94"));
            list.Add(
             SetDef(contextGuid, "پل وحید", "6276c7a9-f6a9-4c0d-9e3c-53d59538bf94"));
            list.Add(
             SetDef(contextGuid, "طیران", "6276c7a9-f6a9-4c0d-9e3c-53d59538bf94"));
            list.Add(
             SetDef(contextGuid, "جلفا", "6276c7a9-f6a9-4c0d-9e3c-53d59538bf94"));
            list.Add(
             SetDef(contextGuid, "چهرباغ خواجو", "6276c7a9-f6a9-4c0d-9e3c-53d59538bf94"));
            list.Add(
             SetDef(contextGuid, "حسین آباد", "6276c7a9-f6a9-4c0d-9e3c-53d59538bf94"));
            list.Add(
             SetDef(contextGuid, "حکیم نظامی", "6276c7a9-f6a9-4c0d-9e3c-53d59538bf94"));
            list.Add(
             SetDef(contextGuid, "خاقانی", "6276c7a9-f6a9-4c0d-9e3c-53d59538bf94"));
            list.Add(
             SetDef(contextGuid, "خانه اصفهان", "6276c7a9-f6a9-4c0d-9e3c-53d59538bf94"));
            list.Add(
             SetDef(contextGuid, "خمینی شهر", "6276c7a9-f6a9-4c0d-9e3c-53d59538bf94"));
            list.Add(
             SetDef(contextGuid, "خیام", "6276c7a9-f6a9-4c0d-9e3c-53d59538bf94"));
            list.Add(
             SetDef(contextGuid, "دولت آباد", "6276c7a9-f6a9-4c0d-9e3c-53d59538bf94"));
            list.Add(
             SetDef(contextGuid, "رباط", "6276c7a9-f6a9-4c0d-9e3c-53d59538bf94"));
            list.Add(
             SetDef(contextGuid, "زرین شهر", "6276c7a9-f6a9-4c0d-9e3c-53d59538bf94"));
            list.Add(
             SetDef(contextGuid, "شاهین شهر", "6276c7a9-f6a9-4c0d-9e3c-53d59538bf94"));
            list.Add(
             SetDef(contextGuid, "شهرضا", "6276c7a9-f6a9-4c0d-9e3c-53d59538bf94"));
            list.Add(
             SetDef(contextGuid, "شیخ بهایی", "6276c7a9-f6a9-4c0d-9e3c-53d59538bf94"));
            list.Add(
             SetDef(contextGuid, "عباس آباد", "6276c7a9-f6a9-4c0d-9e3c-53d59538bf94"));
            list.Add(
             SetDef(contextGuid, "فولادشهر", "6276c7a9-f6a9-4c0d-9e3c-53d59538bf94"));
            list.Add(
             SetDef(contextGuid, "گز", "6276c7a9-f6a9-4c0d-9e3c-53d59538bf94"));
            list.Add(
             SetDef(contextGuid, "مبارکه", "6276c7a9-f6a9-4c0d-9e3c-53d59538bf94"));
            list.Add(
             SetDef(contextGuid, "مولوی", "6276c7a9-f6a9-4c0d-9e3c-53d59538bf94"));
            list.Add(
             SetDef(contextGuid, "میر", "6276c7a9-f6a9-4c0d-9e3c-53d59538bf94"));
            list.Add(
             SetDef(contextGuid, "نشاط", "6276c7a9-f6a9-4c0d-9e3c-53d59538bf94"));
            list.Add(
             SetDef(contextGuid, "هاتف", "6276c7a9-f6a9-4c0d-9e3c-53d59538bf94"));

            // This last entry of the first group uses the same parent GUID as the 30 before it, so
            // the group has 31 entries and the second group starts at index 31.
            list.Add(
            SetDef(contextGuid, "پل شیری (صائب)", "6276c7a9-f6a9-4c0d-9e3c-53d59538bf94"));

            // Second group and the largest: 111 names under the parent GUID beginning 2d89428b, at
            // indices 31 to 141. A name is unique only together with its parent. "جلفا" here and
            // "جلفا" in the first group produce two entities that differ in ParentGuid and Guid.
            list.Add(
            SetDef(contextGuid, "آبشار", "2d89428b-4496-429c-8afe-f1b478e8c86b"));
            list.Add(
            SetDef(contextGuid, "آجودانیه", "2d89428b-4496-429c-8afe-f1b478e8c86b"));
            list.Add(
            SetDef(contextGuid, "آرارات", "2d89428b-4496-429c-8afe-f1b478e8c86b"));
            list.Add(
            SetDef(contextGuid, "آرژانتین", "2d89428b-4496-429c-8afe-f1b478e8c86b"));
            list.Add(
            SetDef(contextGuid, "اتابک", "2d89428b-4496-429c-8afe-f1b478e8c86b"));
            list.Add(
            SetDef(contextGuid, "اتحاد", "2d89428b-4496-429c-8afe-f1b478e8c86b"));
            list.Add(
            SetDef(contextGuid, "اختیارآباد", "2d89428b-4496-429c-8afe-f1b478e8c86b"));
            list.Add(
            SetDef(contextGuid, "ارامنه", "2d89428b-4496-429c-8afe-f1b478e8c86b"));
            list.Add(
            SetDef(contextGuid, "ارم", "2d89428b-4496-429c-8afe-f1b478e8c86b"));
            list.Add(
            SetDef(contextGuid, "ازگل", "2d89428b-4496-429c-8afe-f1b478e8c86b"));
            list.Add(
            SetDef(contextGuid, "استادمعین", "2d89428b-4496-429c-8afe-f1b478e8c86b"));
            list.Add(
            SetDef(contextGuid, "اسکندری", "2d89428b-4496-429c-8afe-f1b478e8c86b"));
            list.Add(
            SetDef(contextGuid, "افسریه", "2d89428b-4496-429c-8afe-f1b478e8c86b"));
            list.Add(
            SetDef(contextGuid, "اقدسیه", "2d89428b-4496-429c-8afe-f1b478e8c86b"));
            list.Add(
            SetDef(contextGuid, "اکباتان", "2d89428b-4496-429c-8afe-f1b478e8c86b"));
            list.Add(
            SetDef(contextGuid, "المهدی", "2d89428b-4496-429c-8afe-f1b478e8c86b"));
            list.Add(
            SetDef(contextGuid, "الهیه", "2d89428b-4496-429c-8afe-f1b478e8c86b"));
            list.Add(
            SetDef(contextGuid, "امامت", "2d89428b-4496-429c-8afe-f1b478e8c86b"));
            list.Add(
            SetDef(contextGuid, "امیریه", "2d89428b-4496-429c-8afe-f1b478e8c86b"));
            list.Add(
            SetDef(contextGuid, "اندیشه", "2d89428b-4496-429c-8afe-f1b478e8c86b"));
            list.Add(
            SetDef(contextGuid, "اوقاف", "2d89428b-4496-429c-8afe-f1b478e8c86b"));
            list.Add(
            SetDef(contextGuid, "اوین", "2d89428b-4496-429c-8afe-f1b478e8c86b"));
            list.Add(
            SetDef(contextGuid, "ایرانشهر", "2d89428b-4496-429c-8afe-f1b478e8c86b"));
            list.Add(
            SetDef(contextGuid, "باغ رضوان", "2d89428b-4496-429c-8afe-f1b478e8c86b"));
            list.Add(
            SetDef(contextGuid, "بازار", "2d89428b-4496-429c-8afe-f1b478e8c86b"));
            list.Add(
            SetDef(contextGuid, "باغ فردوس", "2d89428b-4496-429c-8afe-f1b478e8c86b"));
            list.Add(
            SetDef(contextGuid, "بومهن", "2d89428b-4496-429c-8afe-f1b478e8c86b"));
            list.Add(
            SetDef(contextGuid, "بهاران", "2d89428b-4496-429c-8afe-f1b478e8c86b"));
            list.Add(
            SetDef(contextGuid, "پاسداران", "2d89428b-4496-429c-8afe-f1b478e8c86b"));
            list.Add(
            SetDef(contextGuid, "پاکدشت", "2d89428b-4496-429c-8afe-f1b478e8c86b"));
            list.Add(
            SetDef(contextGuid, "پامنار", "2d89428b-4496-429c-8afe-f1b478e8c86b"));
            list.Add(
            SetDef(contextGuid, "پرستار", "2d89428b-4496-429c-8afe-f1b478e8c86b"));
            list.Add(
            SetDef(contextGuid, "پرند", "2d89428b-4496-429c-8afe-f1b478e8c86b"));
            list.Add(
            SetDef(contextGuid, "پونک", "2d89428b-4496-429c-8afe-f1b478e8c86b"));
            list.Add(
            SetDef(contextGuid, "پیروزی", "2d89428b-4496-429c-8afe-f1b478e8c86b"));
            list.Add(
            SetDef(contextGuid, "تجریش", "2d89428b-4496-429c-8afe-f1b478e8c86b"));
            list.Add(
            SetDef(contextGuid, "توحید", "2d89428b-4496-429c-8afe-f1b478e8c86b"));
            list.Add(
            SetDef(contextGuid, "تهرانسر", "2d89428b-4496-429c-8afe-f1b478e8c86b"));
            list.Add(
            SetDef(contextGuid, "تهران نو", "2d89428b-4496-429c-8afe-f1b478e8c86b"));
            list.Add(
            SetDef(contextGuid, "تهران پارس", "2d89428b-4496-429c-8afe-f1b478e8c86b"));
            list.Add(
            SetDef(contextGuid, "جردن", "2d89428b-4496-429c-8afe-f1b478e8c86b"));
            // Repeats a name already used in the first group. Because the parent GUID differs,
            // this creates a second, independent entity rather than reusing the earlier one.
            list.Add(
            SetDef(contextGuid, "جلفا", "2d89428b-4496-429c-8afe-f1b478e8c86b"));
            list.Add(
            SetDef(contextGuid, "جماران", "2d89428b-4496-429c-8afe-f1b478e8c86b"));
            list.Add(
            SetDef(contextGuid, "جمهوری", "2d89428b-4496-429c-8afe-f1b478e8c86b"));
            list.Add(
            SetDef(contextGuid, "جوادیه", "2d89428b-4496-429c-8afe-f1b478e8c86b"));
            list.Add(
            SetDef(contextGuid, "جیحون", "2d89428b-4496-429c-8afe-f1b478e8c86b"));
            list.Add(
            SetDef(contextGuid, "چهارصددستگاه", "2d89428b-4496-429c-8afe-f1b478e8c86b"));
            list.Add(
            SetDef(contextGuid, "چیتگر", "2d89428b-4496-429c-8afe-f1b478e8c86b"));
            list.Add(
            SetDef(contextGuid, "چیذر", "2d89428b-4496-429c-8afe-f1b478e8c86b"));
            list.Add(
            SetDef(contextGuid, "حصارک", "2d89428b-4496-429c-8afe-f1b478e8c86b"));
            list.Add(
            SetDef(contextGuid, "حکیمیه", "2d89428b-4496-429c-8afe-f1b478e8c86b"));
            list.Add(
            SetDef(contextGuid, "خاوران", "2d89428b-4496-429c-8afe-f1b478e8c86b"));
            list.Add(
            SetDef(contextGuid, "خزانه", "2d89428b-4496-429c-8afe-f1b478e8c86b"));
            list.Add(
            SetDef(contextGuid, "خلیج فارس", "2d89428b-4496-429c-8afe-f1b478e8c86b"));
            list.Add(
            SetDef(contextGuid, "دارآباد", "2d89428b-4496-429c-8afe-f1b478e8c86b"));
            list.Add(
            SetDef(contextGuid, "دانشگاه تهران", "2d89428b-4496-429c-8afe-f1b478e8c86b"));
            list.Add(
            SetDef(contextGuid, "دانشگاه شریف", "2d89428b-4496-429c-8afe-f1b478e8c86b"));
            list.Add(
            SetDef(contextGuid, "دربند", "2d89428b-4496-429c-8afe-f1b478e8c86b"));
            list.Add(
            SetDef(contextGuid, "درکه", "2d89428b-4496-429c-8afe-f1b478e8c86b"));
            list.Add(
            SetDef(contextGuid, "دروازه شمیران", "2d89428b-4496-429c-8afe-f1b478e8c86b"));
            list.Add(
            SetDef(contextGuid, "دروس", "2d89428b-4496-429c-8afe-f1b478e8c86b"));
            list.Add(
            SetDef(contextGuid, "دولاب", "2d89428b-4496-429c-8afe-f1b478e8c86b"));
            // "دولت آباد" also appears in the first group under a different parent GUID, so the
            // two entries share Name but not ParentGuid.
            list.Add(
            SetDef(contextGuid, "دولت آباد", "2d89428b-4496-429c-8afe-f1b478e8c86b"));
            list.Add(
            SetDef(contextGuid, "دهکده المپیک", "2d89428b-4496-429c-8afe-f1b478e8c86b"));
            list.Add(
            SetDef(contextGuid, "رباط کریم", "2d89428b-4496-429c-8afe-f1b478e8c86b"));
            list.Add(
            SetDef(contextGuid, "رودهن", "2d89428b-4496-429c-8afe-f1b478e8c86b"));
            list.Add(
            SetDef(contextGuid, "زرکش", "2d89428b-4496-429c-8afe-f1b478e8c86b"));
            list.Add(
            SetDef(contextGuid, "زعفرانیه", "2d89428b-4496-429c-8afe-f1b478e8c86b"));
            list.Add(
            SetDef(contextGuid, "زمزم", "2d89428b-4496-429c-8afe-f1b478e8c86b"));
            list.Add(
            SetDef(contextGuid, "سبلان", "2d89428b-4496-429c-8afe-f1b478e8c86b"));
            list.Add(
            SetDef(contextGuid, "ستارخان", "2d89428b-4496-429c-8afe-f1b478e8c86b"));
            list.Add(
            SetDef(contextGuid, "سرخه حصار", "2d89428b-4496-429c-8afe-f1b478e8c86b"));
            list.Add(
            SetDef(contextGuid, "سعادت آباد", "2d89428b-4496-429c-8afe-f1b478e8c86b"));
            list.Add(
            SetDef(contextGuid, "سلسبیل", "2d89428b-4496-429c-8afe-f1b478e8c86b"));
            list.Add(
            SetDef(contextGuid, "سوهانک", "2d89428b-4496-429c-8afe-f1b478e8c86b"));
            list.Add(
            SetDef(contextGuid, "سیدخندان", "2d89428b-4496-429c-8afe-f1b478e8c86b"));
            list.Add(
            SetDef(contextGuid, "شاندیز", "2d89428b-4496-429c-8afe-f1b478e8c86b"));
            list.Add(
            SetDef(contextGuid, "شاهد", "2d89428b-4496-429c-8afe-f1b478e8c86b"));
            list.Add(
            SetDef(contextGuid, "شریف", "2d89428b-4496-429c-8afe-f1b478e8c86b"));
            list.Add(
            SetDef(contextGuid, "شوش", "2d89428b-4496-429c-8afe-f1b478e8c86b"));
            list.Add(
            SetDef(contextGuid, "شهرقدس", "2d89428b-4496-429c-8afe-f1b478e8c86b"));
            list.Add(
            SetDef(contextGuid, "شهریار", "2d89428b-4496-429c-8afe-f1b478e8c86b"));
            list.Add(
            SetDef(contextGuid, "شهید رجایی", "2d89428b-4496-429c-8afe-f1b478e8c86b"));
            list.Add(
            SetDef(contextGuid, "عبدل آباد", "2d89428b-4496-429c-8afe-f1b478e8c86b"));
            list.Add(
            SetDef(contextGuid, "فتح", "2d89428b-4496-429c-8afe-f1b478e8c86b"));
            list.Add(
            SetDef(contextGuid, "فدک", "2d89428b-4496-429c-8afe-f1b478e8c86b"));
            list.Add(
            SetDef(contextGuid, "فرحزاد", "2d89428b-4496-429c-8afe-f1b478e8c86b"));
            list.Add(
            SetDef(contextGuid, "فرمانیه", "2d89428b-4496-429c-8afe-f1b478e8c86b"));
            list.Add(
            SetDef(contextGuid, "فرودگاه مهرآباد", "2d89428b-4496-429c-8afe-f1b478e8c86b"));
            list.Add(
            SetDef(contextGuid, "فشم", "2d89428b-4496-429c-8afe-f1b478e8c86b"));
            list.Add(
            SetDef(contextGuid, "فلاح", "2d89428b-4496-429c-8afe-f1b478e8c86b"));
            list.Add(
            SetDef(contextGuid, "قرچک", "2d89428b-4496-429c-8afe-f1b478e8c86b"));
            list.Add(
            SetDef(contextGuid, "قلهک", "2d89428b-4496-429c-8afe-f1b478e8c86b"));
            list.Add(
            SetDef(contextGuid, "گاندی", "2d89428b-4496-429c-8afe-f1b478e8c86b"));
            list.Add(
            SetDef(contextGuid, "گمرک", "2d89428b-4496-429c-8afe-f1b478e8c86b"));
            list.Add(
            SetDef(contextGuid, "لواسان", "2d89428b-4496-429c-8afe-f1b478e8c86b"));
            list.Add(
            SetDef(contextGuid, "لویزان", "2d89428b-4496-429c-8afe-f1b478e8c86b"));
            list.Add(
            SetDef(contextGuid, "مجیدیه", "2d89428b-4496-429c-8afe-f1b478e8c86b"));
            list.Add(
            SetDef(contextGuid, "محمودیه", "2d89428b-4496-429c-8afe-f1b478e8c86b"));
            list.Add(
            SetDef(contextGuid, "منیریه", "2d89428b-4496-429c-8afe-f1b478e8c86b"));
            // "مولوی" also appears in the first group. The two entities share the Name text but
            // are told apart by ParentGuid.
            list.Add(
            SetDef(contextGuid, "مولوی", "2d89428b-4496-429c-8afe-f1b478e8c86b"));
            list.Add(
            SetDef(contextGuid, "میرداماد", "2d89428b-4496-429c-8afe-f1b478e8c86b"));
            list.Add(
            SetDef(contextGuid, "نارمک", "2d89428b-4496-429c-8afe-f1b478e8c86b"));
            list.Add(
            SetDef(contextGuid, "نازی آباد", "2d89428b-4496-429c-8afe-f1b478e8c86b"));
            list.Add(
            SetDef(contextGuid, "نواب", "2d89428b-4496-429c-8afe-f1b478e8c86b"));
            list.Add(
            SetDef(contextGuid, "نیاوران", "2d89428b-4496-429c-8afe-f1b478e8c86b"));
            list.Add(
            SetDef(contextGuid, "ورامین", "2d89428b-4496-429c-8afe-f1b478e8c86b"));
            list.Add(
            SetDef(contextGuid, "وردآورد", "2d89428b-4496-429c-8afe-f1b478e8c86b"));
            list.Add(
            SetDef(contextGuid, "ولنجک", "2d89428b-4496-429c-8afe-f1b478e8c86b"));
            list.Add(
            SetDef(contextGuid, "ونک", "2d89428b-4496-429c-8afe-f1b478e8c86b"));
            // Ends the second group. Worked count: the group runs 111 Add calls, so after this
            // call the list holds 31 + 111 = 142 elements.
            list.Add(
            SetDef(contextGuid, "هفت حوض", "2d89428b-4496-429c-8afe-f1b478e8c86b"));

            // Third group: 17 names under the parent GUID beginning bc6fced2, at indices 142 to
            // 158. "بهارستان", "پیروزی" and "فولادشهر" repeat names from earlier groups under this
            // different parent.
            list.Add(
            SetDef(contextGuid, "آریاشهر", "bc6fced2-ba59-4abb-8f2b-c0d53b82eb27"));
            list.Add(
            SetDef(contextGuid, "امانیه", "bc6fced2-ba59-4abb-8f2b-c0d53b82eb27"));
            list.Add(
            SetDef(contextGuid, "باهنر", "bc6fced2-ba59-4abb-8f2b-c0d53b82eb27"));
            list.Add(
            SetDef(contextGuid, "بهارستان", "bc6fced2-ba59-4abb-8f2b-c0d53b82eb27"));
            list.Add(
            SetDef(contextGuid, "پردیس", "bc6fced2-ba59-4abb-8f2b-c0d53b82eb27"));
            list.Add(
            SetDef(contextGuid, "پیروزی", "bc6fced2-ba59-4abb-8f2b-c0d53b82eb27"));
            list.Add(
            SetDef(contextGuid, "رسالت", "bc6fced2-ba59-4abb-8f2b-c0d53b82eb27"));
            list.Add(
            SetDef(contextGuid, "زرگان", "bc6fced2-ba59-4abb-8f2b-c0d53b82eb27"));
            list.Add(
            SetDef(contextGuid, "زیباشهر", "bc6fced2-ba59-4abb-8f2b-c0d53b82eb27"));
            list.Add(
            SetDef(contextGuid, "سپیدار", "bc6fced2-ba59-4abb-8f2b-c0d53b82eb27"));
            list.Add(
            SetDef(contextGuid, "طاقانی", "bc6fced2-ba59-4abb-8f2b-c0d53b82eb27"));
            list.Add(
            SetDef(contextGuid, "فولادشهر", "bc6fced2-ba59-4abb-8f2b-c0d53b82eb27"));
            list.Add(
            SetDef(contextGuid, "کیاشهر", "bc6fced2-ba59-4abb-8f2b-c0d53b82eb27"));
            list.Add(
            SetDef(contextGuid, "گلستان", "bc6fced2-ba59-4abb-8f2b-c0d53b82eb27"));
            list.Add(
            SetDef(contextGuid, "نادری", "bc6fced2-ba59-4abb-8f2b-c0d53b82eb27"));
            list.Add(
            SetDef(contextGuid, "نیوسایت", "bc6fced2-ba59-4abb-8f2b-c0d53b82eb27"));
            // Ends the third group. The running count is now 142 + 17 = 159 elements.
            list.Add(
            SetDef(contextGuid, "یوسفی", "bc6fced2-ba59-4abb-8f2b-c0d53b82eb27"));

            // Fourth group: 62 names under the parent GUID beginning 3d2f0a4c, at indices 159 to
            // 220. The name text is stored exactly as written, including a leading digit here.
            // Nothing in this file normalises or validates the names.
            list.Add(
            SetDef(contextGuid, "17شهریور", "3d2f0a4c-a542-4863-9f1e-6c150ec1475f"));
            list.Add(
            SetDef(contextGuid, "آزادشهر", "3d2f0a4c-a542-4863-9f1e-6c150ec1475f"));
            list.Add(
            SetDef(contextGuid, "ابوطالب", "3d2f0a4c-a542-4863-9f1e-6c150ec1475f"));
            list.Add(
            SetDef(contextGuid, "احمدآباد", "3d2f0a4c-a542-4863-9f1e-6c150ec1475f"));
            list.Add(
            SetDef(contextGuid, "امامت", "3d2f0a4c-a542-4863-9f1e-6c150ec1475f"));
            list.Add(
            SetDef(contextGuid, "اندیشه", "3d2f0a4c-a542-4863-9f1e-6c150ec1475f"));
            list.Add(
            SetDef(contextGuid, "بلوار الهیه", "3d2f0a4c-a542-4863-9f1e-6c150ec1475f"));
            list.Add(
            SetDef(contextGuid, "بلوار توس", "3d2f0a4c-a542-4863-9f1e-6c150ec1475f"));
            list.Add(
            SetDef(contextGuid, "بلوار فردوسی", "3d2f0a4c-a542-4863-9f1e-6c150ec1475f"));
            list.Add(
            SetDef(contextGuid, "پیروزی", "3d2f0a4c-a542-4863-9f1e-6c150ec1475f"));
            list.Add(
            SetDef(contextGuid, "جانباز", "3d2f0a4c-a542-4863-9f1e-6c150ec1475f"));
            list.Add(
            SetDef(contextGuid, "چهراراه لشکر", "3d2f0a4c-a542-4863-9f1e-6c150ec1475f"));
            list.Add(
            SetDef(contextGuid, "حرم مطهر", "3d2f0a4c-a542-4863-9f1e-6c150ec1475f"));
            list.Add(
            SetDef(contextGuid, "خیام", "3d2f0a4c-a542-4863-9f1e-6c150ec1475f"));
            list.Add(
            SetDef(contextGuid, "دانش آموز", "3d2f0a4c-a542-4863-9f1e-6c150ec1475f"));
            list.Add(
            SetDef(contextGuid, "دانشجو", "3d2f0a4c-a542-4863-9f1e-6c150ec1475f"));
            list.Add(
            SetDef(contextGuid, "راهنمایی", "3d2f0a4c-a542-4863-9f1e-6c150ec1475f"));
            list.Add(
            SetDef(contextGuid, "رسالت", "3d2f0a4c-a542-4863-9f1e-6c150ec1475f"));
            list.Add(
            SetDef(contextGuid, "رضاشهر", "3d2f0a4c-a542-4863-9f1e-6c150ec1475f"));
            list.Add(
            SetDef(contextGuid, "سجادشهر", "3d2f0a4c-a542-4863-9f1e-6c150ec1475f"));
            list.Add(
            SetDef(contextGuid, "سرافرازان", "3d2f0a4c-a542-4863-9f1e-6c150ec1475f"));
            list.Add(
            SetDef(contextGuid, "سعدی", "3d2f0a4c-a542-4863-9f1e-6c150ec1475f"));
            list.Add(
            SetDef(contextGuid, "سناباد", "3d2f0a4c-a542-4863-9f1e-6c150ec1475f"));
            list.Add(
            SetDef(contextGuid, "سیدرضی", "3d2f0a4c-a542-4863-9f1e-6c150ec1475f"));
            // "شاندیز" also appears in the second group. Each occurrence becomes its own entity,
            // with the parent GUID of the group it sits in.
            list.Add(
            SetDef(contextGuid, "شاندیز", "3d2f0a4c-a542-4863-9f1e-6c150ec1475f"));
            list.Add(
            SetDef(contextGuid, "شهرک شهید رجایی", "3d2f0a4c-a542-4863-9f1e-6c150ec1475f"));
            list.Add(
            SetDef(contextGuid, "شهید بهشتی", "3d2f0a4c-a542-4863-9f1e-6c150ec1475f"));
            list.Add(
            SetDef(contextGuid, "صارمی", "3d2f0a4c-a542-4863-9f1e-6c150ec1475f"));
            list.Add(
            SetDef(contextGuid, "صیادشیرازی", "3d2f0a4c-a542-4863-9f1e-6c150ec1475f"));
            list.Add(
            SetDef(contextGuid, "طبرسی", "3d2f0a4c-a542-4863-9f1e-6c150ec1475f"));
            list.Add(
            SetDef(contextGuid, "طرق", "3d2f0a4c-a542-4863-9f1e-6c150ec1475f"));
            list.Add(
            SetDef(contextGuid, "طرقبه", "3d2f0a4c-a542-4863-9f1e-6c150ec1475f"));
            list.Add(
            SetDef(contextGuid, "طلاب", "3d2f0a4c-a542-4863-9f1e-6c150ec1475f"));
            list.Add(
            SetDef(contextGuid, "عبادی", "3d2f0a4c-a542-4863-9f1e-6c150ec1475f"));
            list.Add(
            SetDef(contextGuid, "عبدالمطلب", "3d2f0a4c-a542-4863-9f1e-6c150ec1475f"));
            list.Add(
            SetDef(contextGuid, "فرامرزعباسی", "3d2f0a4c-a542-4863-9f1e-6c150ec1475f"));
            list.Add(
            SetDef(contextGuid, "فلسطین", "3d2f0a4c-a542-4863-9f1e-6c150ec1475f"));
            list.Add(
            SetDef(contextGuid, "فلکه برق", "3d2f0a4c-a542-4863-9f1e-6c150ec1475f"));
            list.Add(
            SetDef(contextGuid, "فلکه ضد", "3d2f0a4c-a542-4863-9f1e-6c150ec1475f"));
            list.Add(
            SetDef(contextGuid, "قائم", "3d2f0a4c-a542-4863-9f1e-6c150ec1475f"));
            list.Add(
            SetDef(contextGuid, "قاسم آباد", "3d2f0a4c-a542-4863-9f1e-6c150ec1475f"));
            list.Add(
            SetDef(contextGuid, "کلاهدوز", "3d2f0a4c-a542-4863-9f1e-6c150ec1475f"));
            list.Add(
            SetDef(contextGuid, "کوثر", "3d2f0a4c-a542-4863-9f1e-6c150ec1475f"));
            list.Add(
            SetDef(contextGuid, "کوهسنگی", "3d2f0a4c-a542-4863-9f1e-6c150ec1475f"));
            list.Add(
            SetDef(contextGuid, "کوی مهدی", "3d2f0a4c-a542-4863-9f1e-6c150ec1475f"));
            list.Add(
            SetDef(contextGuid, "گاز شرقی", "3d2f0a4c-a542-4863-9f1e-6c150ec1475f"));
            list.Add(
            SetDef(contextGuid, "گنبدسبز", "3d2f0a4c-a542-4863-9f1e-6c150ec1475f"));
            list.Add(
            SetDef(contextGuid, "گوهرشاد", "3d2f0a4c-a542-4863-9f1e-6c150ec1475f"));
            list.Add(
            SetDef(contextGuid, "لادن", "3d2f0a4c-a542-4863-9f1e-6c150ec1475f"));
            list.Add(
            SetDef(contextGuid, "مصلی", "3d2f0a4c-a542-4863-9f1e-6c150ec1475f"));
            list.Add(
            SetDef(contextGuid, "مطهری جنوبی", "3d2f0a4c-a542-4863-9f1e-6c150ec1475f"));
            list.Add(
            SetDef(contextGuid, "مطهری شمالی", "3d2f0a4c-a542-4863-9f1e-6c150ec1475f"));
            list.Add(
            SetDef(contextGuid, "معلم", "3d2f0a4c-a542-4863-9f1e-6c150ec1475f"));
            list.Add(
            SetDef(contextGuid, "موسوی قوچانی", "3d2f0a4c-a542-4863-9f1e-6c150ec1475f"));
            list.Add(
            SetDef(contextGuid, "میدان شهدا", "3d2f0a4c-a542-4863-9f1e-6c150ec1475f"));
            list.Add(
            SetDef(contextGuid, "میدان عدل خمینی", "3d2f0a4c-a542-4863-9f1e-6c150ec1475f"));
            list.Add(
            SetDef(contextGuid, "نوفل لو", "3d2f0a4c-a542-4863-9f1e-6c150ec1475f"));
            list.Add(
            SetDef(contextGuid, "وکیل آباد", "3d2f0a4c-a542-4863-9f1e-6c150ec1475f"));
            list.Add(
            SetDef(contextGuid, "هاشمیه", "3d2f0a4c-a542-4863-9f1e-6c150ec1475f"));
            list.Add(
            SetDef(contextGuid, "هدایت", "3d2f0a4c-a542-4863-9f1e-6c150ec1475f"));
            list.Add(
            SetDef(contextGuid, "هفت تیر", "3d2f0a4c-a542-4863-9f1e-6c150ec1475f"));
            // Ends the fourth group. The running count is now 159 + 62 = 221 elements.
            list.Add(
            SetDef(contextGuid, "هنرستان", "3d2f0a4c-a542-4863-9f1e-6c150ec1475f"));

            // Fifth group: 16 names under the parent GUID beginning 6a4b585e, at indices 221 to
            // 236. "حصارک", "شهریار" and "هفت تیر" repeat names used under other parents.
            list.Add(
            SetDef(contextGuid, "آزادگان", "6a4b585e-bc15-4200-a53b-c7f314cd233e"));
            list.Add(
            SetDef(contextGuid, "باغستان", "6a4b585e-bc15-4200-a53b-c7f314cd233e"));
            list.Add(
            SetDef(contextGuid, "جهانشهر", "6a4b585e-bc15-4200-a53b-c7f314cd233e"));
            list.Add(
            SetDef(contextGuid, "حصارک", "6a4b585e-bc15-4200-a53b-c7f314cd233e"));
            list.Add(
            SetDef(contextGuid, "خرمدشت", "6a4b585e-bc15-4200-a53b-c7f314cd233e"));
            list.Add(
            SetDef(contextGuid, "درختی", "6a4b585e-bc15-4200-a53b-c7f314cd233e"));
            list.Add(
            SetDef(contextGuid, "ساسانی", "6a4b585e-bc15-4200-a53b-c7f314cd233e"));
            list.Add(
            SetDef(contextGuid, "شهریار", "6a4b585e-bc15-4200-a53b-c7f314cd233e"));
            list.Add(
            SetDef(contextGuid, "طالقانی", "6a4b585e-bc15-4200-a53b-c7f314cd233e"));
            list.Add(
            SetDef(contextGuid, "عظیمیه", "6a4b585e-bc15-4200-a53b-c7f314cd233e"));
            list.Add(
            SetDef(contextGuid, "فردیس", "6a4b585e-bc15-4200-a53b-c7f314cd233e"));
            list.Add(
            SetDef(contextGuid, "گلشهر", "6a4b585e-bc15-4200-a53b-c7f314cd233e"));
            list.Add(
            SetDef(contextGuid, "مارلیک", "6a4b585e-bc15-4200-a53b-c7f314cd233e"));
            list.Add(
            SetDef(contextGuid, "ملارد", "6a4b585e-bc15-4200-a53b-c7f314cd233e"));
            list.Add(
            SetDef(contextGuid, "هشتگرد", "6a4b585e-bc15-4200-a53b-c7f314cd233e"));
            // Ends the fifth group. The running count is now 221 + 16 = 237 elements.
            list.Add(
            SetDef(contextGuid, "هفت تیر", "6a4b585e-bc15-4200-a53b-c7f314cd233e"));

            // Sixth group: 20 names under the parent GUID beginning f152b99c, at indices 237 to
            // 256. "ارم", "پاسداران", "جمهوری" and "ستارخان" also occur in the second group.
            list.Add(
            SetDef(contextGuid, "ادبیات", "f152b99c-acb7-459e-841e-e83f85cf4e32"));
            list.Add(
            SetDef(contextGuid, "ارتش", "f152b99c-acb7-459e-841e-e83f85cf4e32"));
            list.Add(
            SetDef(contextGuid, "ارم", "f152b99c-acb7-459e-841e-e83f85cf4e32"));
            list.Add(
            SetDef(contextGuid, "امیرکبیر", "f152b99c-acb7-459e-841e-e83f85cf4e32"));
            list.Add(
            SetDef(contextGuid, "بعثت", "f152b99c-acb7-459e-841e-e83f85cf4e32"));
            list.Add(
            SetDef(contextGuid, "پاسارگاد", "f152b99c-acb7-459e-841e-e83f85cf4e32"));
            list.Add(
            SetDef(contextGuid, "پاسداران", "f152b99c-acb7-459e-841e-e83f85cf4e32"));
            list.Add(
            SetDef(contextGuid, "پل غدیر", "f152b99c-acb7-459e-841e-e83f85cf4e32"));
            list.Add(
            SetDef(contextGuid, "جمهوری", "f152b99c-acb7-459e-841e-e83f85cf4e32"));
            list.Add(
            SetDef(contextGuid, "چمران", "f152b99c-acb7-459e-841e-e83f85cf4e32"));
            list.Add(
            SetDef(contextGuid, "زند", "f152b99c-acb7-459e-841e-e83f85cf4e32"));
            list.Add(
            SetDef(contextGuid, "ستاد", "f152b99c-acb7-459e-841e-e83f85cf4e32"));
            list.Add(
            SetDef(contextGuid, "ستارخان", "f152b99c-acb7-459e-841e-e83f85cf4e32"));
            list.Add(
            SetDef(contextGuid, "فسا", "f152b99c-acb7-459e-841e-e83f85cf4e32"));
            list.Add(
            SetDef(contextGuid, "کازرون", "f152b99c-acb7-459e-841e-e83f85cf4e32"));
            list.Add(
            SetDef(contextGuid, "کلبه", "f152b99c-acb7-459e-841e-e83f85cf4e32"));
            list.Add(
            SetDef(contextGuid, "مرودشت", "f152b99c-acb7-459e-841e-e83f85cf4e32"));
            list.Add(
            SetDef(contextGuid, "مطهری", "f152b99c-acb7-459e-841e-e83f85cf4e32"));
            list.Add(
            SetDef(contextGuid, "نصر", "f152b99c-acb7-459e-841e-e83f85cf4e32"));
            // Ends the sixth group. The running count is now 237 + 20 = 257 elements.
            list.Add(
            SetDef(contextGuid, "والفجر", "f152b99c-acb7-459e-841e-e83f85cf4e32"));

            // Seventh and last group: 21 names under the parent GUID beginning 03a5f19f, at
            // indices 257 to 277. To add an area to an existing parent, append it inside that
            // parent's group. Adding it elsewhere shifts the indices of every later group.
            list.Add(
            SetDef(contextGuid, "آذر", "03a5f19f-a1c8-468c-9729-a46e260fce0b"));
            list.Add(
            SetDef(contextGuid, "آزادگان", "03a5f19f-a1c8-468c-9729-a46e260fce0b"));
            list.Add(
            SetDef(contextGuid, "امام", "03a5f19f-a1c8-468c-9729-a46e260fce0b"));
            list.Add(
            SetDef(contextGuid, "انسجام", "03a5f19f-a1c8-468c-9729-a46e260fce0b"));
            list.Add(
            SetDef(contextGuid, "بنیاد", "03a5f19f-a1c8-468c-9729-a46e260fce0b"));
            list.Add(
            SetDef(contextGuid, "پردیسان", "03a5f19f-a1c8-468c-9729-a46e260fce0b"));
            list.Add(
            SetDef(contextGuid, "پلیس", "03a5f19f-a1c8-468c-9729-a46e260fce0b"));
            list.Add(
            SetDef(contextGuid, "پیام نور", "03a5f19f-a1c8-468c-9729-a46e260fce0b"));
            list.Add(
            SetDef(contextGuid, "توحید", "03a5f19f-a1c8-468c-9729-a46e260fce0b"));
            list.Add(
            SetDef(contextGuid, "جمهوری", "03a5f19f-a1c8-468c-9729-a46e260fce0b"));
            list.Add(
            SetDef(contextGuid, "حرم", "03a5f19f-a1c8-468c-9729-a46e260fce0b"));
            list.Add(
            SetDef(contextGuid, "دانیال", "03a5f19f-a1c8-468c-9729-a46e260fce0b"));
            list.Add(
            SetDef(contextGuid, "دورشهر", "03a5f19f-a1c8-468c-9729-a46e260fce0b"));
            list.Add(
            SetDef(contextGuid, "سالاریه", "03a5f19f-a1c8-468c-9729-a46e260fce0b"));
            list.Add(
            SetDef(contextGuid, "سمیه", "03a5f19f-a1c8-468c-9729-a46e260fce0b"));
            list.Add(
            SetDef(contextGuid, "صفائیه", "03a5f19f-a1c8-468c-9729-a46e260fce0b"));
            list.Add(
            SetDef(contextGuid, "عطاران", "03a5f19f-a1c8-468c-9729-a46e260fce0b"));
            list.Add(
            SetDef(contextGuid, "کلهری", "03a5f19f-a1c8-468c-9729-a46e260fce0b"));
            list.Add(
            SetDef(contextGuid, "گلزار", "03a5f19f-a1c8-468c-9729-a46e260fce0b"));
            list.Add(
            SetDef(contextGuid, "مدرس", "03a5f19f-a1c8-468c-9729-a46e260fce0b"));
            // Final Add call. After it the list holds 257 + 21 = 278 elements, matching the sum of
            // the seven group sizes 31, 111, 17, 62, 16, 20 and 21.
            list.Add(
            SetDef(contextGuid, "هنرستان", "03a5f19f-a1c8-468c-9729-a46e260fce0b"));

            // Returns the list only after every group has been added. Nothing is persisted here,
            // and entries whose SetDef call failed remain in the list as null.
            return list;
        }
        catch (Exception ex)
        {
            // Logs through the same WebErrorLog singleton as SetDef. Any entries already built are
            // dropped, because the partly filled list is not returned.
            _ = PacketParser.Entities.WebErrorLog.Instance.StartLog(ex);
            // Null here means the whole build failed, unlike a null element, which means only that
            // one entry failed.
            return null;
        }
    }


}
