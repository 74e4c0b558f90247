/*
 * Holds one member company's details, keyed by Id, along with an optional image stored as base64
 * text that a non-persisted property turns into a displayable image source.
 */
using System;
using System.IO;
using Xamarin.Forms;
using SQLite;


namespace DraviTor.Models
{
    /// <summary>
    /// A member company of the association.
    /// </summary>
    public class Item
    {
        [PrimaryKey]
        public string Id { get; set; }
        public string NomEntreprise { get; set; }
        public string NomReferent { get; set; }
        public string Nom_Referent { get; set; }
        public string Prenom_Referent { get; set; }
        public string TelMobile { get; set; }
        public string Tel2 { get; set; }
        public string Mail { get; set; }
        public string Adresse { get; set; }
        public string Intro { get; set; }
        public string DownloadedImageBase64String { get; set; }

        /// <summary>
        /// Keeps sqlite-net from mapping this property to a column, since only the base64 string is
        /// stored.
        /// </summary>
        [Ignore]
        public ImageSource DownloadedImageAsImageStreamFromBase64String
        {
            get
            {
                // A missing or empty image yields null instead of a decode attempt.
                if (string.IsNullOrEmpty(DownloadedImageBase64String))
                {
                    return null;
                }
                // Malformed base64 throws a FormatException here.
                var bytes = Convert.FromBase64String(DownloadedImageBase64String);
                // The factory opens a new stream over the same decoded bytes on each call, so the
                // image can be read more than once.
                return ImageSource.FromStream(() => new MemoryStream(bytes));
            }
        }
    }

    /// <summary>
    /// Enumeration of Home Menu Items.
    /// </summary>
    public enum MenuItemType
    {
        Browse,
        About,
        Login
    }
}
