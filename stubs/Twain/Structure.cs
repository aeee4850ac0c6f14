// Sostituto della libreria TWAIN Garnetia.Twain e dello scanner: identità e informazioni immagine.
using System;
using Garnetia.Twain.Enum;
using Garnetia.Twain.Enum.Cap;

namespace Garnetia.Twain.Structure
{
    #region "Identità applicazione/sorgente"

    public class TWIdentity
    {
        public string Manufacturer { get; private set; }
        public string ProductName { get; private set; }

        /// <summary>Gruppi, versione, famiglia e descrizione non servono alle sorgenti virtuali.</summary>
        public static TWIdentity Create(DataGroups gruppi, Version versione, string manufacturer,
                                        string productFamily, string productName, string description)
            => new TWIdentity { Manufacturer = manufacturer ?? "", ProductName = productName ?? "" };

        public override string ToString() => Manufacturer + " - " + ProductName;
    }

    #endregion

    #region "Informazioni immagine"

    public class TWImageInfo
    {
        public PixelType PixelType { get; set; }
    }

    #endregion
}
