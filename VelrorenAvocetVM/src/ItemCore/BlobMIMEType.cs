/*
 * Supplies the MIME type strings used to label blob content. Each one is a static get-only
 * property that returns a fixed literal. Unlike the static fields of the blob type-code classes,
 * callers cannot reassign these values.
 */
using System;

namespace Velroren.AvocetVM.ItemCore
{
    /// <summary>
    /// ITEM_TYPE_DEF.BLOB_MIME_TYPE
    /// </summary>
    public class BlobMIMEType
    {
        // Public properties...

        public static String Unknown
        {
            // The getter builds nothing and keeps no state, so every read returns the same
            // literal.
            get
            {
                // The value application/octet-stream is the standard generic MIME type for
                // arbitrary binary data that has no more specific type.
                return "application/octet-stream";
            }
        }

        public static String UTF8
        {
            get
            {
                return "text/utf8";
            }
        }

        public static String Xml
        {
            get
            {
                return "text/xml";
            }
        }

        public static String Diagram
        {
            get
            {
                return "application/vm-diagram";
            }
        }

        public static String WordDoc
        {
            get
            {
                // The Office entries use the MIME strings commonly associated with the binary file
                // formats of those applications.
                return "application/msword";
            }
        }

        public static String Excel
        {
            get
            {
                return "application/vnd.ms-excel";
            }
        }

        public static String Powerpoint
        {
            get
            {
                return "application/vnd.ms-powerpoint";
            }
        }

        public static String Visio
        {
            get
            {
                return "application/vnd.visio";
            }
        }

        public static String Publisher
        {
            get
            {
                return "application/x-mspublisher";
            }
        }

        public static String Access
        {
            get
            {
                return "application/msaccess";
            }
        }

        /// <summary>
        /// The image entries return common image MIME strings, so content can be labelled by its
        /// image format.
        /// </summary>
        public static String Jpeg
        {
            get
            {
                return "image/jpeg";
            }
        }

        public static String Bmp
        {
            get
            {
                return "image/bmp";
            }
        }

        public static String Png
        {
            get
            {
                return "image/png";
            }
        }
    }
}
