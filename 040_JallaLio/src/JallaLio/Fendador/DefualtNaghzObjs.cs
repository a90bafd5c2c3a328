/*
 * Builds the default set of NaghzBusiness message records for one context. ListAllNaghzDefault
 * lists a fixed series of Persian-language sayings in source order and hands each one, with the
 * same contextGuid, to CreateObject. CreateObject wraps the text in a new NaghzBusiness with a
 * fresh random Guid, a zero Count, the current local time and Status set to true. Entries whose
 * construction threw come back as null and are filtered out, and a failure while building the list
 * itself yields an empty list, so callers get no exception from this class. Nothing is kept
 * between calls, and every call builds new objects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EntityCache.Business.Accounting;
using PacketParser.Entities;
using Serilog;

namespace JallaLio.Fendador;
/// <summary>
/// Holds only static members and keeps no state between calls, so each list it returns is built
/// from scratch.
/// </summary>
public class DefualtNaghzObjs
{


    /// <summary>
    /// Returns one NaghzBusiness per saying below, in the order written, all sharing contextGuid.
    /// CreateObject draws a new Guid for every record, so two calls with the same contextGuid give
    /// records with equal Message text but different keys, and Guid alone cannot show whether a
    /// saying from a later call was already stored. contextGuid is passed through without any
    /// check, so a null or empty value reaches the NaghzBusiness constructor as it is.
    /// </summary>
    public static List<NaghzBusiness> ListAllNaghzDefault(string contextGuid)
    {
        // Each CreateObject call below catches its own exceptions, so this try only sees failures
        // in building, filtering or copying the list itself.
        try
        {
            // Texts reach CreateObject exactly as written, with leading or trailing spaces and
            // escaped quote marks kept, because CreateObject assigns msg without trimming. The
            // Where step drops the nulls that CreateObject returns on failure, so the result can
            // hold fewer entries than the initializer lists. ToList then copies the filtered
            // sequence into a new list that the caller owns. Example: if the constructor threw for
            // one entry, the caller gets one record fewer and the remaining records keep their
            // order.
            return (new List<NaghzBusiness> {
                                CreateObject(contextGuid, "زندگی زیباست ، برای ماست ، دوستش بداریم و زیباترش کنیم"),
                                CreateObject(contextGuid, "آدمی ساخته ی افکار خویش است فردا همان خواهد شد که امروز می اندیشیده است . موریس مترلینگ"),
                                CreateObject(contextGuid, "روح کندوست که به زنبور عسل وحی می کند . موریس مترلینگ"),
                                CreateObject(contextGuid, "شناختن وظیفه کار مشکلی نیست ولی انجام وظیفه مشکل است. لرد آیبوری"),
                                CreateObject(contextGuid, "ترقیات بشر ، زاده عمل و کار انسان است. بناپارت"),
                                CreateObject(contextGuid, "اندیشه برتر در روزهای توفانی و آشوب و در همان حال خموشی و آرامش ، توانایی برتر خویش را از دست نمی دهد. ارد بزرگ"),
                                CreateObject(contextGuid, "معلم نفس خود و شاگرد وجدان خویش باش. ابو علی سینا"),
                                CreateObject(contextGuid, "دانای بی وجدان هیچ گاه صاحب روحی پاک نخواهد بود . رابله"),
                                CreateObject(contextGuid, "هیچ چیز در این دنیا اتفاقی نیست. دایر"),
                                CreateObject(contextGuid, "اغلب آنهائی پیروز و موفق می شوند که کمتر تعریف و تمجید شنیده باشند. زولا"),
                                CreateObject(contextGuid, "تا خود را از هرجهت کامل و شایسته ندیدی ، قضاوت نکن . پوشکین"),
                                CreateObject(contextGuid, "حقیقت را همانطور که هست باید پذیرفت. روستان"),
                                CreateObject(contextGuid,  " اگر نتوانیم همیشه اتفاقاتی راکه در زندگیمان می افتد کنترل کنیم ، دست کم می توانیم بر واکنشهای خود نسبت به آن وقایع ، و بر اعمالی که در مقابل آنها انجام می دهیم مسلط باشیم. آنتونی رابینز"),
                                CreateObject(contextGuid,"در سرتاسر طول زندگی باز همان عشق است که یگانه حامی و ناجی شماست . باربارا دی آنجلیس"),
                                CreateObject(contextGuid,"آنکه پی به نیروی سترگ درون خود برد راه آزاد سازی آن را نیز خواهد یافت . ارد بزرگ"),
                                CreateObject(contextGuid," بزرگترین داروی خشم ، صبر و درنگ است. سنکا"),
                                CreateObject(contextGuid," از اندیشه ها و آرزوهای دیگران ، برای موفقیت خود کمک بگیرید. پاندر"),
                                CreateObject(contextGuid," رمز کلیه پیروزی ها ، اراده است. روبرتسون"),
                                CreateObject(contextGuid," هر چه بیشتر تصمیم بگیرید ،قدرت تصمیم گیری شما بیشتر می شود . آنتونی رابینز"),
                                CreateObject(contextGuid," عشق و شور زندگانی را از درون خودتان جست و جو کنید . سرزندگی و زنده بودن را تنها از درون خودتان جویا شوید . باربارا دی آنجلیس"),
                                CreateObject(contextGuid," آنکس رستاخیز و دگرگونی بزرگی را موجب می شود که پیشتر بارها با تصمیم گیری های بسیار ، خود ساخته شده است. ارد بزرگ"),
                                CreateObject(contextGuid," کسانی که با افکار عالی و خوب دمسازند ، هرگز تنها نیستند. سیدنی"),
                                CreateObject(contextGuid," اگر بر ناتوان خشمگین شوی، دلیل بر این است که قوی نیستی. هرمان هسه"),
                                CreateObject(contextGuid," همچنان که عضلات بدن در اثر ورزش نیرومندتر می شوند ، قدرت تصمیم نیز با تمرین افزایش می یابد . آنتونی رابینز"),
                                CreateObject(contextGuid," عشق همانند مغناطیسی است که ما را به مبدا خود جذب می کند . باربارا دی آنجلیس"),
                                CreateObject(contextGuid," فراموش نشدنی ترین اندرزها آنهایست که اندوهی فراوان برای کسب شان کشیده ایم . ارد بزرگ"),
                                CreateObject(contextGuid," اگر همه آرزوها برآورده می شد ، هیچ آرزوئی برآورده نمی شد. یونسکو"),
                                CreateObject(contextGuid," مقام عالی انسانی در برابر شماست. آن را بدست آورید. شیللر"),
                                CreateObject(contextGuid," به زبانت اجازه نده که قبل از اندیشه ات به کار افتد. شیلون"),
                                CreateObject(contextGuid," اگرآنچه انجام می دهید،ناحق باشد،موفقیتی کسب نخواهید کرد. توماس کارلایل. فیلسوف اسکاتلندی"),
                                CreateObject(contextGuid," وقتی که رویا می بینم ، احساس جوانی می کنم. الیزابت کوتورث"),
                                CreateObject(contextGuid," لازمه موفقیت ،در توانائی تمرکز انرژی ذهنی و جسمی وبدون وقفه بروی یک مسئله است بی آنکه احساس خستگی کنید. توماس ادیسون"),
                                CreateObject(contextGuid," آموزش توانسته است جمعیت فراوانی را باسواد کند، امانتوانسته است، به آنها بگوید چه بخوانند. جی.تراولیان"),
                                CreateObject(contextGuid," لباس قدیمی را بپوشید ولی کتاب نو بخرید. آستین فلپز"),
                                CreateObject(contextGuid," به جای خود کم بینی و آرمان گریزی ، پای در راه نهیم که این تنها درمانگر دردهای زندگی ست . ارد بزرگ"),
                                CreateObject(contextGuid," هرگز هیچ هدفی را رها مکنید، مگر اینکه ابتدا قدم مثبتی درجهت تحقق آن برداشته باشید . آنتونی رابینز"),
                                CreateObject(contextGuid," کامیابی تنها در این است که بتوانی زندگی را به شیوه خودسپری کنی. کریستوفرمورلی"),
                                CreateObject(contextGuid," سعادت عادت است آنرا پرورش دهید. آلبرت هوبار"),
                                CreateObject(contextGuid," دانشگاه تمام استعدادهای افراد،ازجمله بی استعدادی آنهاراآشکارمیکند. چخوف"),
                                CreateObject(contextGuid," معاشرت بر دانائی می افزاید ولی تنهائی مکتب نبوغ است. گیبون"),
                                CreateObject(contextGuid," صرفه جوئی خود یکی از منابع مهم درآمد است. الکساندردوما"),
                                CreateObject(contextGuid," هدفمندان دارای دلدار ، فرهمندانند . ارد بزرگ"),
                                CreateObject(contextGuid," همه ما نیاز داریم که دائماٌ احساس رشد عاطفی و معنوی کنیم . این غذایی است که روح ما به آن محتاج است . آنتونی رابینز"),
                                CreateObject(contextGuid," حوادث چون روزها سپری می شوند. مثل افریقائی"),
                                CreateObject(contextGuid," بهترین چاره غضب ، به تاخیر انداختن آن است. سلیکا"),
                                CreateObject(contextGuid," شادمانی عبارت است از پروراندن عالیترین صفات و خصایص انسانی. ارسطو"),
                                CreateObject(contextGuid," فرصت از دست مده ودر کارسستی مکن که میوه آن ذلت است. فیثاغورث"),
                                CreateObject(contextGuid," تسلیم ورضا در برابرحوادث علاج ناپذیر، مهمترین توشه سفر زندگی است. شوپنهاور "),
                                CreateObject(contextGuid," عشق همان چیزی است که به شما امکان می دهد بارها و بارها متولد شوید . باربارا دی آنجلیس"),
                                CreateObject(contextGuid," ابله ترین دوستان ما، خطرناک ترین دشمنان هستند.سقراط"),
                                CreateObject(contextGuid," از عاجزترین مردم کسی است که نتواند دوست پیدا کند و از او عاجزتر آنکه دوستش را از خود دور کند."),
                                CreateObject(contextGuid," فرق انسان و سگ در آنست که اگر به سگی غذا بدهی هرگز تو را گاز نخواهد گرفت.   تولستوی"),
                                CreateObject(contextGuid," بهترینها را در خودتان خواهید یافت،وقتی در دیگران خوبی بجوئید .مارتین والش "),
                                CreateObject(contextGuid," وقتی آنچه داریم می بخشیم آنچه را نیازمند آنیم دریافت خواهیم کرد . داگلاس لاوسن "),
                                CreateObject(contextGuid," کسی که فکر نمیکند به ندرت دم فرو میبندد .نیوتن "),
                                CreateObject(contextGuid," دوست هر کس خرد و دانش او و دشمنش جهل و نادانی اوست. امام رضا(ع)"),
                                CreateObject(contextGuid," بهترین دوست تو آنست که اشتباهات تو را فراموش کند و خوبیهایت را به یاد داشته باشد. امام حسن عسکری(ع)"),
                                CreateObject(contextGuid," به جای این که سعی کنید مرد موفقیت باشید، سعی کنید مرد ارزشها باشید.  آلبرت انیشتین"),
                                CreateObject(contextGuid," استعداد در انتخاب ها است . روبرت دونیرو"),
                                CreateObject(contextGuid," هرگز قبل از فکر کردن حرف نزن و کاری انجام مده فیثاغورث"),
                                CreateObject(contextGuid," راز موقع دوستی را زمان دشمنی ابراز کردن؛ دور از جوانمردی انسانیت و مردانگی است.  امام جعفر صادق(ع)"),
                                CreateObject(contextGuid," اگر همواره مانند گذشته بیندیشید، همیشه همان چیزهایی را بهدست میآورید که تا بحال کسب کردهاید .فاینمن" ),
                                CreateObject(contextGuid," هرگز تسلیم نشوید .ونستون چرچیل" ),
                                CreateObject(contextGuid," وقتی انسان دوست واقعی دارد که خودش هم دوست واقعی باشد. امرسون" ),
                                CreateObject(contextGuid,"  بین تمامی مردم تنها عقل است که به عدالت تقسیم شده زیرا همه فکر میکنند به اندازه کافی عاقلند.  رنه دکارت" ),
                                CreateObject(contextGuid," بدترین و خطرناکترین کلمات اینست: «همه این جورند. تولستوی" ),
                                CreateObject(contextGuid," \"محبت همه چیز را شکست می دهد و خود شکست نمیخورد \" . تولستوی" ),
                                CreateObject(contextGuid," \"ما ندرتاً درباره آنچه که داریم فکر می کنیم ، درحالیکه پیوسته در اندیشه چیزهایی هستیم که نداریم \" . شوپنهاور" ),
                                CreateObject(contextGuid," \"آنکه می تواند ، انجام می دهد،آنکه نمی تواند انتقاد می کند \" . جرج برنارد شاو" ),
                                CreateObject(contextGuid," \"لحظه ها را گذراندیم که به خوشبختی برسیم؛ غافل از آنکه لحظه ها همان خوشبختی بودند.\" علی شریعتی" ),
                                CreateObject(contextGuid," \" تمدن، تنها زاییده اقتصاد برتر نیست، در هنر و ادب و اخلاق هم باید متمدن بود و برتری داشت.\" لویی پاستور" ),
                                CreateObject(contextGuid," \"باید دنبال شادی ها گشت ولی غمها خودشان ما را پیدا می کنند.\" فردریش نیچه" ),
                                CreateObject(contextGuid," \"اگر در اولین قدم، موفقیت نصیب ما می شد، سعی و عمل دیگر معنی نداشت.\" موریس مترلینگ" ),
                                CreateObject(contextGuid," \"بهترین چیزها زمانی رخ می دهد که انتظارش را نداری.\" گابریل گارسیا مارکز" ),
                                CreateObject(contextGuid," \"اگر جانت در خطر بود بجای پنهان شدن بکوش همگان را از گرفتاری خویش آگاه سازی.\" ارد بزرگ" ),
                                CreateObject(contextGuid,"  \"کسی که دارای عزمی راسخ است ،جهان را مطابق میل خویش عوض می کند .\" گوته" ),
                                CreateObject(contextGuid," \"پیروزی آن نیست که هرگز زمین نخوری، آنست که بعد از هر زمین خوردنی برخیزی.\"  مهاتما گاندی" ),
                                CreateObject(contextGuid," \"کسی به فرجام زندگی آگاه نیست ، خداوند هم نیازی به عبادت بنده ندارد. \" فردوسی خردمند" ),
                                CreateObject(contextGuid,"  \"تکامل و حرکت، مبنا و پیش فرض کل وجود است .\" انگلس" ),
                                CreateObject(contextGuid," \"بیشترین تأثیر افراد خوب زمانى احساس مى شود که از میان ما رفته باشند. \" امرسون" ),
                                CreateObject(contextGuid,"  \"از دیروز بیاموز. برای امروز زندگی کنو امید به فردا داشته باش.\" آلبرت انیشتن" ),
                                CreateObject(contextGuid,"  \"برای اداره کردن خویش ، از سرت استفاده کن . برای اداره کردن دیگران ، از قلبت. \" دالایی لاما" ),
                                CreateObject(contextGuid,"  \"انسان باید از هر حیث چه ظاهر و چه باطن , زیبا و آراسته باشد. \" چخوف" ),
                                CreateObject(contextGuid," \"بهترین آموزگار استاد ، شاگرد اوست. \" ارد بزرگ" ),
                                CreateObject(contextGuid," \"فاش نکردن اسرار مردم دلیل کرامت و بلندی همت است. \" سقراط" ),
                                CreateObject(contextGuid," بهترین سیاست صداقت است. سروانتس" ),
                                CreateObject(contextGuid," \" موفقیت به همان اندازه شکست خطرناک است \" . لائو تزو" ),
                                CreateObject(contextGuid," \" مفیدترین وسیله یک دفتر کار، سبد دورریختنیهاست \" . ماکلولم فوربس" ),
                                CreateObject(contextGuid,"  \" بهترین و حقیقی ترین دوستانم از تهی دستانند . توانگران از دوستی چیزی نمی دانند \" . موزارت" ),
                                CreateObject(contextGuid," \" میان گام نخست و آرمان بازه ای نیست ، آنچه داریم اندازه نبروی کنونی ماست \" . ارد بزرگ" ),
                                CreateObject(contextGuid," \" به من بگو قبل از آمدن به این دنیا کجا بودی؟ تا بگویم بعد از مرگ کجا میروی \" . شوپنهاور" ),
                                CreateObject(contextGuid," خطر خوشبختی در این است که آدمی در هنگام خوشبختی هر سرنوشتی را می پذیرد و هرکسی را نیز . فردریش نیچه" ),
                                CreateObject(contextGuid," انسان هنوز خارق العاده ترین کامپیوتر است . کندی" ),
                                CreateObject(contextGuid," انسان هیچ وقت بیش تر از آن موقع خود را گول نمیزند که خیال میکند دیگران را فریب داده است . لاروشفوکولد" ),
                                CreateObject(contextGuid," آدم شجاع یکبار می میرد ولی ترسو هزار بار . الین چانک" ),
                                CreateObject(contextGuid," حافظه پرونده تخیل و گنجینه عقل دفتر ثبت وجدان و مخزن اندیشه است . بازیل" ),
                                CreateObject(contextGuid," یا چنان نمای که هستی ، یا چنان باش که می نمایی . بایزید بسطامی" ),
                                CreateObject(contextGuid," در هستی جنبش حشرات هم چهار چوبی دارد . ارد بزرگ " ),
                                CreateObject(contextGuid," اگر نمیتوانی بالا بری پس سیب باش تا با افتادنت اندیشه ای بالا رود " ),
                                CreateObject(contextGuid," حقیقت نه با شنا کردن بلکه با غرق شدن کشف می شود شنا کردن حادثه ایست که در سطح اتفاق می افتد غرق شدن تو را به اعماق بی انتها می برد " ),
                                CreateObject(contextGuid," وقتی چیزی را از دست دادی، درس گرفتن از آن را از دست نده.. " ),
                                CreateObject(contextGuid," گر می خواهی قواعد بازی را عوض کنی اول قواعد را بیاموز. " ),
                                CreateObject(contextGuid," انسان تا زمانی که تصمیم می گیرد شاد باشد شاد خواهد بود و هیچ چیز نمی تواند مانع او باشد. " ),
                                CreateObject(contextGuid," انسان نادان در دور دست ها به دنبال شادی می گردد اما انسان دانا آنرادر زیر پاهای خود پرورش میدهد. اوپنیهم " ),
                                CreateObject(contextGuid," بزرگترین پند زندگی این است که گاهی احمق ها درست می گویند.! چرچیل " ),
                                CreateObject(contextGuid," هر حرکتی که چیزی به وجود شما نیافزاید , چیزی از آن خواهد کاست و حرکتی که اثرش خنثی باشد وجود ندارد ! " ),
                                CreateObject(contextGuid," از میان کسانی که برای دعای باران به تپه ها می روند تنها آنهایی که با خود چتر به همراه می برند به کار خود ایمان دارند. آنتوان چیکف " ),
                                CreateObject(contextGuid," فسیوس : به جای آنکه به تاریکی لعنت بفرستید ، یک شمع روشن کنید " ),
                                CreateObject(contextGuid," اپیکور: کسی که از هیچ چیز کوچکی خوشحال نمی شود ، هیچگاه خوشبخت نخواهد شد. " ),
                                CreateObject(contextGuid," و به راستی که آسمان ها و مابین آنها را در شش روز آفریدیم. ق-38 حتی خداوند هم یک روز هفته را تعطیل کرد. آنتونی رابینز " ),
                                CreateObject(contextGuid," مردم اشتباهات زندگی خود را روی هم می ریزند و از آن غولی میسازد که نامش تقدیر است. جان اولیویه " ),
                                CreateObject(contextGuid," اگر کسی ترا آنطور که میخواهی دوست ندارد به این معنی نیست که تو را با تمام وجودش دوست ندارد. گارسیا مارکز" ),
                                CreateObject(contextGuid," آنان که از خود عشق ساطع می کنند با عشق زندگی می کنند و با عشق نیز نفس می کشند ، دیگران را به سمت خود می کشانند . باربارا دی آنجلیس" ),
                                CreateObject(contextGuid," در درون جسارت ، نبوغ و قدرت سحر آمیزی نهفته است.گوته" ),
                                CreateObject(contextGuid," با بدیهای دیگران دل خویش را به سیاهی نیالاییم ، همواره ساز ساده گیمان کوک باشد و نگاهمان امیدوار . ارد بزرگ" ),
                                CreateObject(contextGuid," شانس هرگز کافی نیست . اندرو متیوس" ),
                                CreateObject(contextGuid," قابلیت انعطاف داشته باشید . تنها همین یک خصوصیت که بتوانید شیوه کار خود را تغییر دهید موفقیت شما را تضمین می کند . آنتونی رابینز" ),
                                CreateObject(contextGuid," دوست واقعی کسی است که دستهای تو را بگیرد ولی قلب ترا لمس کند . مارکز" ),
                                CreateObject(contextGuid," عشق یگانه منبع نیرو و قدرت شماست . باربارا دی آنجلیس" ),
                                CreateObject(contextGuid," قانون احتمالات یادت نره ، بلاخره یک نفر خواهد گفت بله . آنتونی رابینز" ),
                                CreateObject(contextGuid," آدمهای فرهمند به نیرو و توان خویش ایمان دارند . ارد بزرگ" ),
                                CreateObject(contextGuid," اگر فکر می کنید که موفق می شوید یا شکست می خورید،در هر دو صورت درست فکر کرده اید.آنتونی رابینز" ),
                                CreateObject(contextGuid," وقتی انسان آرامش را در خود نیابد ، جستجوی آن در جای دیگر کار بیهوده ای است.لارو شفوکو" ),
                                CreateObject(contextGuid," در تاریخ جهان ، هر لحظه عظیم و تعیین کننده ، پیروزی نوعی عشق است.امرسون" ),
                                CreateObject(contextGuid," موفقیت ، یک درصد نبوغ ، 99 درصد عرق ریختن . توماس ادیسون" ),
                                CreateObject(contextGuid," مهم این نیست که در کجای این جهان ایستاده ایم ، مهم این است که در چه راستایی گام بر می داریم . هولمز" ),
                                CreateObject(contextGuid," سعی نکنیم بهتر یا بدنر از دیگران باشیم ، بکوشیم نسبت به خوذمان بهترین باشیم . مارکوس گداویر" ),
                                CreateObject(contextGuid," پیش نیاز دلیر بودن بدنی ورزیده نیست ، گاهی آدمهای سبکبار، پشت کوهستان را هم به خاک مالیده اند . ارد بزرگ" ),
                                CreateObject(contextGuid," مغز ما یک دینام هزار ولتی است که متاسفانه اکثرمان بیش از یک چراغ موشی از آن استفاده نمی کنیم . ویلیام جیمز" ),
                                CreateObject(contextGuid," آن گاه خواهید دید که زندگی با لطف و محبت ، زیبایی ، رحمت ، شادی ، نشاط و شور و سرزندگی به شما پاسخ خواهد داد . باربارا دی آنجلیس" ),
                                CreateObject(contextGuid," آن چه انسان هرگز نخواهد فهمید این است که چگونه در مقابل کسی که ما را آفریده و همه چیز ما از اوست مسوول خواهیم شد و او از ما بازخواست خواهد کرد ؟!؟!؟ . موریس مترلینگ" ),
                                CreateObject(contextGuid," هر چه عشق و شور زندگی بیشتری از خود ابراز کنید برای دیگران نیز بیشتر مقاومت ناپذیر خواهید شد و آن ها دیگر نخواهند توانست شما را نادیده بگیرند . باربارا دی آنجلیس" ),
                                CreateObject(contextGuid," سکوی پرش و انتخاب بهتر می تواند در هر زمان و مکانی بروز کند مهم آنست که تا آن زمان ، پاکی و شادی خویش را نگاه داشت . ارد بزرگ" ),
                                CreateObject(contextGuid," تفاوت میان ایستایی و پویایی با قدرت تصمیم گیری مشخص می شود . اراده خود را قوی سازید! کافی نیست که به خود فشار بیاورید بلکه باید خود را در حالتی مصمم قرار دهید. آنتونی رابینز" )
                            }
                                 ).Where(p => p != null).ToList();
        }
        catch (Exception ex)
        {
            // The exception is logged through Serilog's static Log and is not rethrown, and the
            // exception object carries all of the logged detail.
            Log.Error(ex, "");
            // On failure the caller gets an empty list, and any records built before the exception
            // are discarded. Without reading the log, a caller cannot tell this case apart from a
            // valid empty result.
            return new List<NaghzBusiness> { };
        }



    }
    /// <summary>
    /// Wraps one message in a NaghzBusiness bound to contextGuid. It returns null instead of
    /// throwing, and ListAllNaghzDefault relies on that null to drop the entry.
    /// </summary>
    private static NaghzBusiness CreateObject(string contextGuid, string msg)
    {
        // Covers both the NaghzBusiness constructor and the property setters run by the object
        // initializer, so a failure in either one yields null.
        try
        {
            // Guid.NewGuid gives every record a new random key on every call. Count starts at 0
            // and Status at true for each entry. Modified takes DateTime.Now at the moment each
            // record is built, so records in one list can carry slightly different local times
            // instead of one shared stamp.
            return new NaghzBusiness(contextGuid)
            {
                Guid = Guid.NewGuid(),
                Count = 0,
                Message = msg,
                Modified = DateTime.Now,
                Status=true

            };
        }
        catch (Exception ex)
        {
            // Only the exception is logged, not the message text, so the log does not say which
            // saying failed.
            Log.Error(ex, "");
            // Null tells the Where filter in ListAllNaghzDefault to skip this entry.
            return null;
        }
    }
}
