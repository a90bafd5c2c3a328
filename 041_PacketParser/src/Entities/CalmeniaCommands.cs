/*
 * Names the command codes sent to a scale. Each member carries a PersianNameAttribute text, some
 * in Persian and some in English. The codes are not in sequence: 5 to 10 cover PLU and barcode
 * memory, 99 to 108 cover the clock, display, password and settings, 200 to 206 cover receipt
 * reads, and 250 to 255 cover the mode, port and baud-rate switches.
 */
using static PacketParser.PersianNameAttribute;

namespace PacketParser.Entities;

/// <summary>
/// The short backing type holds every code listed, the largest being 255. A raw code outside these
/// values still casts to this type without error.
/// </summary>
public enum CalmeniaCommands : short
{
    /// <summary>
    /// Receives unread invoices from the scale. It is numbered 206, beside the 200 to 205 receipt
    /// reads, although it is declared first; declaration order does not change the values.
    /// </summary>
    [PersianName("دریافت فاکتور خوانده نشده")]
    GetUnReadFactorsFromScale = 206,

    [PersianName("نوشتن حافظه PLU")]
    WritePlu = 7,

    /// <summary>
    /// ScaleMode 255, CommunicationMode 254 and ReturnToScaleMode 252 switch modes. 253 and 251
    /// between them set the baud rate and the port.
    /// </summary>
    [PersianName("رفتن به حالت ترازو")]
    ScaleMode = 255,

    [PersianName("Halt normal operations and enter to communication mode")]
    CommunicationMode = 254,

    [PersianName("Exit communication mode and resume normal operations")]
    ReturnToScaleMode = 252,

    [PersianName("Set Baud Rate")]
    SetBaudRate = 253,

    [PersianName("Set Port Function & Peripheral Device")]
    SetPort = 251,

    [PersianName("Set “Receipt Data” on port after closing a Receipt")]
    SetReceptData = 250,

    [PersianName("Read Receipt Data from one Address")]
    ReadReceiptDatafromOneAddress = 200,

    [PersianName("Read Next Receipt Address Counter value where next Receipt Data will be stored")]
    ReadNextReceptAddress = 201,

    [PersianName("Read recent N*Receipt Data")]
    ReadRecentData = 202,

    [PersianName("Read/Erase the “Daily Total” value")]
    ReadOrEraseDailyTotalValue = 203,

    [PersianName("Set/Clear fetch-byte of an addressed Receipt to check whether it has been fetched or not at a later time in the future")]
    SetOrClearReceipt = 204,

    [PersianName("Read multiple receipts which haven’t been fetched yet")]
    ReadReceiptNotReceive = 205,

    [PersianName("Read Display [Weight][Unit Price][Total Price]")]
    ReadDisplay = 100,

    [PersianName("Read RTC ( Real Time Clock) Time & Date")]
    ReadScaleTime = 101,

    [PersianName("Write/Read Access Password")]
    AccessPassword = 102,

    [PersianName("Read Scale Master Serial Number")]
    ReadScaleSerialNumber = 103,

    [PersianName("Read Receipt Texts")]
    ReadReceiptTexts = 104,

    [PersianName("Write Receipt Texts")]
    WriteReceiptTexts = 105,

    [PersianName("Read/Write Barcode ID")]
    ReadBarcode = 106,

    [PersianName("Set Memory Flush State (روزانھ فروش حذف حالت تعیین)")]
    SetMemoryFlushState = 107,

    [PersianName("Read Weight Continuous")]
    ReadWeightContinuous = 108,

    [PersianName("Write Memory Barcode(EAN13)")]
    WriteMemoryBarcode = 5,

    [PersianName("Read Memory Barcode(EAN13)")]
    ReadMemoryBarcode = 6,

    [PersianName("Read a PLU Memory [Price][Name][Entity][Product Code][Barcode]")]
    ReadPLUMemory = 8,

    [PersianName("Read N*PLU Memory Records [Price][Name][Entity][Product Code][Barcode]")]
    ReadSpeceficPLUMemory = 9,

    [PersianName("Clear One Addressed Memory Record")]
    ClearAddressOnMemory = 10,

    [PersianName("Find the first blank memory and send its address. Otherwise send 0 means that no blank is found.")]
    FindFirstBlankMemory = 10,

    /// <summary>
    /// 99 sits just below the 100 to 108 block and writes the clock that ReadScaleTime (101) reads.
    /// </summary>
    [PersianName("Write Real Time Clock (RTC) Time & Date")]
    WriteTimeOnScale = 99
}
