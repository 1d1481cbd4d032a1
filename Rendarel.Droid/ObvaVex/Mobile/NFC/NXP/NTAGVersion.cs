/*
 * Parses an eight-byte version reply into vendor, type, subtype, version, size and protocol
 * fields, and identifies the product by comparing the result with a fixed table of known replies.
 * Product walks that table in order through Equals, which compares every parsed field except
 * ProtocolType, and several table entries collapse onto one NTAGProduct value. NTAGI2C.Get builds
 * one of these from a live reply and uses only its Product.
 */
namespace ObvaVex.Mobile.NFC.NXP
{
    /// <summary>
    /// Describes the NTAGI2C Version Structure.
    /// </summary>
    public class NTAGVersion
    {
        /// <summary>
        /// Reference replies are built through the same constructor, so byte 0 of each array is
        /// never stored and plays no part in matching.
        /// </summary>
        public static readonly NTAGVersion NTAG_I2C_1k = new NTAGVersion(new byte[] { 0x00, 0x04, 0x04, 0x05, 0x01, 0x01, 0x13, 0x03 });
        public static readonly NTAGVersion NTAG_I2C_1k_T = new NTAGVersion(new byte[] { 0x00, 0x04, 0x04, 0x05, 0x02, 0x01, 0x13, 0x03 });
        public static readonly NTAGVersion NTAG_I2C_1k_V = new NTAGVersion(new byte[] { 0x00, 0x04, 0x04, 0x05, 0x02, 0x00, 0x13, 0x03 });
        public static readonly NTAGVersion NTAG_I2C_2k = new NTAGVersion(new byte[] { 0x00, 0x04, 0x04, 0x05, 0x01, 0x01, 0x15, 0x03 });
        public static readonly NTAGVersion NTAG_I2C_2k_T = new NTAGVersion(new byte[] { 0x00, 0x04, 0x04, 0x05, 0x02, 0x01, 0x15, 0x03 });
        public static readonly NTAGVersion NTAG_I2C_2k_V = new NTAGVersion(new byte[] { 0x00, 0x04, 0x04, 0x05, 0x02, 0x00, 0x15, 0x03 });
        public static readonly NTAGVersion NTAG_I2C_1k_Plus = new NTAGVersion(new byte[] { 0x00, 0x04, 0x04, 0x05, 0x02, 0x02, 0x13, 0x03 });
        public static readonly NTAGVersion NTAG_I2C_2k_Plus = new NTAGVersion(new byte[] { 0x00, 0x04, 0x04, 0x05, 0x02, 0x02, 0x15, 0x03 });
        public static readonly NTAGVersion MTAG_I2C_1k = new NTAGVersion(new byte[] { 0x00, 0x04, 0x05, 0x07, 0x02, 0x02, 0x13, 0x03 });
        public static readonly NTAGVersion MTAG_I2C_2k = new NTAGVersion(new byte[] { 0x00, 0x04, 0x05, 0x07, 0x02, 0x02, 0x15, 0x03 });
        /// <summary>
        /// Product never compares against the two TNPI entries, so a reply matching only one of
        /// them maps to Unknown.
        /// </summary>
        public static readonly NTAGVersion TNPI_6230 = new NTAGVersion(new byte[] { 0x00, 0x04, 0x05, 0x05, 0x01, 0x01, 0x15, 0x03 });
        public static readonly NTAGVersion TNPI_3230 = new NTAGVersion(new byte[] { 0x00, 0x04, 0x05, 0x05, 0x01, 0x01, 0x13, 0x03 });

        /// <summary>
        /// Gets the vendor I.
        /// </summary>
        /// <value>The vendor I.</value>
        public byte VendorID { get; private set; }

        /// <summary>
        /// Gets the type of the product.
        /// </summary>
        /// <value>The type of the produc.</value>
        public byte ProductType { get; private set; }

        /// <summary>
        /// Gets the type of the sub.
        /// </summary>
        /// <value>The type of the sub.</value>
        public byte ProductSubtype { get; private set; }

        /// <summary>
        /// Gets the major version of the product.
        /// </summary>
        /// <value>The major product version.</value>
        public byte MajorProductVersion { get; private set; }

        /// <summary>
        /// Gets the minor version of the product.
        /// </summary>
        /// <value>The minor product version.</value>
        public byte MinorProductVersion { get; private set; }

        /// <summary>
        /// Gets the storage size.
        /// </summary>
        /// <value>The size of the storage.</value>
        public byte StorageSize { get; private set; }

        /// <summary>
        /// Gets the protocol type.
        /// </summary>
        /// <value>The type of the protocol.</value>
        public byte ProtocolType { get; private set; }

        /// <summary>
        /// Gets the product type from this NTAGVersion.
        /// </summary>
        /// <value>The product.</value>
        public NTAGProduct Product
        {
            get
            {
                // The T and V variants map to plain 1k or 2k, and the 1k Plus entry also maps to
                // NTAG_I2C_1k, so only 2k Plus keeps a distinct Plus value.
                if (this.Equals(NTAG_I2C_1k)) return NTAGProduct.NTAG_I2C_1k;
                else if (this.Equals(NTAG_I2C_2k)) return NTAGProduct.NTAG_I2C_2k;
                else if (this.Equals(NTAG_I2C_1k_T)) return NTAGProduct.NTAG_I2C_1k;
                else if (this.Equals(NTAG_I2C_2k_T)) return NTAGProduct.NTAG_I2C_2k;
                else if (this.Equals(NTAG_I2C_1k_V)) return NTAGProduct.NTAG_I2C_1k;
                else if (this.Equals(NTAG_I2C_2k_V)) return NTAGProduct.NTAG_I2C_2k;
                else if (this.Equals(NTAG_I2C_1k_Plus)) return NTAGProduct.NTAG_I2C_1k;
                else if (this.Equals(NTAG_I2C_2k_Plus)) return NTAGProduct.NTAG_I2C_2k_Plus;
                else if (this.Equals(MTAG_I2C_1k)) return NTAGProduct.MTAG_I2C_1k;
                else if (this.Equals(MTAG_I2C_2k)) return NTAGProduct.MTAG_I2C_2k;

                // A reply matching none of the ten compared entries is Unknown, and Get rejects
                // it.
                return NTAGProduct.Unknown;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="NTAGVersion"/> class.
        /// </summary>
        /// <param name="Data">Data.</param>
        public NTAGVersion(byte[] Data)
        {
            // Data[0] is skipped, and Data must hold at least eight bytes or the indexing throws
            // IndexOutOfRangeException.
            VendorID = Data[1];
            ProductType = Data[2];
            ProductSubtype = Data[3];
            MajorProductVersion = Data[4];
            MinorProductVersion = Data[5];
            StorageSize = Data[6];
            ProtocolType = Data[7];
        }

        /// <summary>
        /// Determines whether the specified <see cref="object"/> is equal to the current <see cref="NTAGVersion"/>.
        /// </summary>
        /// <param name="other">The <see cref="object"/> to compare with the current <see cref="NTAGVersion"/>.</param>
        /// <returns><c>true</c> if the specified <see cref="object"/> is equal to the current
        /// <see cref="NTAGVersion"/>; otherwise, <c>false</c>.</returns>
        public override bool Equals(object other)
        {
            // other is typed object, so this is reference equality, a shortcut before the field
            // comparison.
            if (this == other) return true;
            // An exact type match is required, so an instance of a derived class never compares
            // equal to a base instance.
            if (other.GetType() != this.GetType()) return false;

            NTAGVersion OTHER = (NTAGVersion)other;
            // ProtocolType is left out, so two replies that differ only in their last byte compare
            // equal.
            if (OTHER.VendorID == VendorID &&
                 OTHER.ProductType == ProductType &&
                 OTHER.ProductSubtype == ProductSubtype &&
                 OTHER.MajorProductVersion == MajorProductVersion &&
                 OTHER.MinorProductVersion == MinorProductVersion &&
                 OTHER.StorageSize == StorageSize) return true;

            return false;
        }

        /// <summary>
        /// Serves as a hash function for a <see cref="NTAGVersion"/> object.
        /// </summary>
        /// <returns>A hash code for this instance that is suitable for use in hashing algorithms and data structures such as a hash table.</returns>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
