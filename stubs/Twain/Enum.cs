// Sostituto della libreria TWAIN Garnetia.Twain e dello scanner: enumerazioni usate da frmGdLite
// (valori numerici come nella specifica TWAIN).
using System;

namespace Garnetia.Twain.Enum
{
    #region "Codici di ritorno, gruppi, modi e capability"

    public enum ReturnCode { Success = 0, Failure = 1, CheckStatus = 2, Cancel = 3 }

    [Flags]
    public enum DataGroups { Control = 1, Image = 2 }

    public enum SourceEnableMode { NoUI, ShowUI }

    public enum CapabilityId : ushort
    {
        ICapCompression = 0x0100,
        ICapPixelType = 0x0101,
        ICapXferMech = 0x0103,
        CapFeederEnabled = 0x1002,
        CapUIControllable = 0x100e,
        CapDuplex = 0x1012,
        ICapImageFileFormat = 0x110c,
        ICapXResolution = 0x1118,
        ICapYResolution = 0x1119
    }

    #endregion
}

namespace Garnetia.Twain.Enum.Cap
{
    #region "Valori delle capability"

    public enum PixelType : ushort { BW = 0, Gray = 1, RGB = 2 }

    /// <summary>
    /// TWAIN also defines a buffered memory transfer, which this stub leaves out.
    /// </summary>
    public enum XferMech : ushort { Native = 0, File = 1 }

    public enum ImageFileFormat : ushort { Tiff = 0, Bmp = 2 }

    public enum Compression : ushort { None = 0, Lzw = 7 }

    #endregion
}
