namespace PacketParser.Entities;

/// <summary>
/// The temp3 to temp9 values hold 3 to 9 so that Special stays 10 and Popup stays 11.
/// </summary>
public enum NewsType
{
    All = 0,
    Single = 1,
    Article = 2,
    temp3 = 3,
    temp4 = 4,
    temp5 = 5,
    temp6 = 6,
    temp7 = 7,
    temp8 = 8,
    temp9 = 9,
    Special = 10,
    Popup = 11,
    // Members the site-management news list names.
    Normal = 12,
    Notice_General = 13,
    Superior = 14,
    // The site's pages the main window's web menu and CLSWeb open: news, links, job offers, notices.
    News = 15,
    Hyper = 16,
    JobVacancy = 17,
    Notifications = 18
}
