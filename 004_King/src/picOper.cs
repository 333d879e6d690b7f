/*
 * Reads EXIF properties from an image file into a struct of tag, raw-byte and display strings, and
 * offers GDI+ helpers that resize an image or stamp a text or picture mark on it. GetEXIFMetaData
 * loads the image and walks every property id. For tags it recognises, it fills the matching
 * field, turning coded numbers into text through LookupEXIFValue and byte pairs or rationals
 * through GetLongValue and GetRationalValue. Image size and resolution come from the Image object
 * itself rather than from EXIF. The resize helpers open a source file, build a bitmap at a
 * computed size, save it to a second path and dispose everything in finally. The watermark helpers
 * draw onto the loaded image and save a copy whose name has "watered" inserted before the
 * extension.
 */
using System;
using System.Linq;
using System.Web;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;


using Microsoft.Win32;
using System.Text;

namespace King
{
    /// <summary>
    /// 图片服务器相关类
    /// </summary>
    public class picOper
    {
        /// <summary>
        /// The class has no fields, so an instance only serves to call the two instance EXIF
        /// methods; every other method is static.
        /// </summary>
        public picOper()
        {
        }
        /// <summary>
        /// One MetadataDetail per property. Fields whose tag is absent from the file, or not
        /// handled by GetEXIFMetaData, keep default null strings apart from the Hex label. Being a
        /// struct, it is returned by value, so each caller gets its own copy.
        /// </summary>
        public struct Metadata
        {
            public MetadataDetail EquipmentMake;
            public MetadataDetail CameraModel;
            public MetadataDetail ExposureTime;
            public MetadataDetail Fstop;
            public MetadataDetail DatePictureTaken;
            public MetadataDetail ShutterSpeed;
            public MetadataDetail MeteringMode;
            public MetadataDetail Flash;
            public MetadataDetail XResolution;
            public MetadataDetail YResolution;
            public MetadataDetail ImageWidth;
            public MetadataDetail ImageHeight;
            public MetadataDetail FNumber;
            public MetadataDetail ExposureProg;
            public MetadataDetail SpectralSense;
            public MetadataDetail ISOSpeed;
            public MetadataDetail OECF;
            public MetadataDetail Ver;
            public MetadataDetail CompConfig;
            public MetadataDetail CompBPP;
            public MetadataDetail Aperture;
            public MetadataDetail Brightness;
            public MetadataDetail ExposureBias;
            public MetadataDetail MaxAperture;
            public MetadataDetail SubjectDist;
            public MetadataDetail LightSource;
            public MetadataDetail FocalLength;
            public MetadataDetail FPXVer;
            public MetadataDetail ColorSpace;
            public MetadataDetail Interop;
            public MetadataDetail FlashEnergy;
            public MetadataDetail SpatialFR;
            public MetadataDetail FocalXRes;
            public MetadataDetail FocalYRes;
            public MetadataDetail FocalResUnit;
            public MetadataDetail ExposureIndex;
            public MetadataDetail SensingMethod;
            public MetadataDetail SceneType;
            public MetadataDetail CfaPattern;
        }

        /// <summary>
        /// Hex is the tag id label in lowercase hex. RawValueAsString is the dash-separated
        /// BitConverter dump of the value bytes, such as "1C-00-00-00". DisplayValue is the
        /// readable form, or null when a code has no mapping. Because this is a struct held in a
        /// field, assignments such as metaData.Flash.Hex = ... change it in place; that works only
        /// while Metadata exposes fields rather than properties.
        /// </summary>
        public struct MetadataDetail
        {
            public string Hex;
            public string RawValueAsString;
            public string DisplayValue;
        }

        /// <summary>
        /// Maps a tag name and a decimal code written as text to a display string, and returns null
        /// when either the Description or the Value is not listed. Matching is by exact string, so
        /// "02" would not match "2". The callers pass Int16.ToString(), which gives plain decimal
        /// text with no leading zeros.
        /// </summary>
        public string LookupEXIFValue(string Description, string Value)
        {
            string dv = null;
            switch (Description)
            {
                case "MeteringMode":
                    switch (Value)
                    {
                        case "0":
                            dv = "Unknown";
                            break;
                        case "1":
                            dv = "Average";
                            break;
                        case "2":
                            dv = "Center Weighted Average";
                            break;
                        case "3":
                            dv = "Spot";
                            break;
                        case "4":
                            dv = "Multi-spot";
                            break;
                        case "5":
                            dv = "Multi-segment";
                            break;
                        case "6":
                            dv = "Partial";
                            break;
                        case "255":
                            dv = "Other";
                            break;
                    }
                    break;
                case "ResolutionUnit":
                    switch (Value)
                    {
                        case "1":
                            dv = "No Units";
                            break;
                        case "2":
                            dv = "Inch";
                            break;
                        case "3":
                            dv = "Centimeter";
                            break;
                    }
                    break;
                // Only codes 0, 1, 5 and 7 are mapped; any other flash code, such as 16, returns
                // null.
                case "Flash":
                    switch (Value)
                    {
                        case "0":
                            dv = "未使用";
                            break;
                        case "1":
                            dv = "闪光";
                            break;
                        case "5":
                            dv = "Flash fired but strobe return light not detected";
                            break;
                        case "7":
                            dv = "Flash fired and strobe return light detected";
                            break;
                    }
                    break;
                case "ExposureProg":
                    switch (Value)
                    {
                        case "0":
                            dv = "没有定义";
                            break;
                        case "1":
                            dv = "手动控制";
                            break;
                        case "2":
                            dv = "程序控制";
                            break;
                        case "3":
                            dv = "光圈优先";
                            break;
                        case "4":
                            dv = "快门优先";
                            break;
                        case "5":
                            dv = "夜景模式";
                            break;
                        case "6":
                            dv = "运动模式";
                            break;
                        case "7":
                            dv = "肖像模式";
                            break;
                        case "8":
                            dv = "风景模式";
                            break;
                        case "9":
                            dv = "保留的";
                            break;
                    }
                    break;
                case "LightSource":
                    switch (Value)
                    {
                        case "0":
                            dv = "未知";
                            break;
                        case "1":
                            dv = "日光";
                            break;
                        case "2":
                            dv = "荧光灯";
                            break;
                        case "3":
                            dv = "白炽灯";
                            break;
                        case "10":
                            dv = "闪光灯";
                            break;
                        case "17":
                            dv = "标准光A";
                            break;
                        case "18":
                            dv = "标准光B";
                            break;
                        case "19":
                            dv = "标准光C";
                            break;
                        case "20":
                            dv = "标准光D55";
                            break;
                        case "21":
                            dv = "标准光D65";
                            break;
                        case "22":
                            dv = "标准光D75";
                            break;
                        case "255":
                            dv = "其它";
                            break;
                    }
                    break;
                // The caller reads the first two bytes as a little-endian Int16, so bytes 01-02
                // give 0x0201 = 513, which is the only value mapped here.
                case "CompConfig":
                    switch (Value)
                    {
                        case "513":
                            dv = "YCbCr";
                            break;
                    }
                    break;
                // Returns the value text unchanged instead of looking it up.
                case "Aperture":
                    dv = Value;
                    break;
            }
            return dv;
        }

        /// <summary>
        /// Image.FromFile throws if the path is missing or does not load as an image. Nothing is
        /// caught here, so those exceptions reach the caller.
        /// </summary>
        public Metadata GetEXIFMetaData(string PhotoName)
        {
            //接收图片，求出图片中所携带的EXIF信息
            System.Drawing.Image Photograph;
            Photograph = System.Drawing.Image.FromFile(PhotoName);

            //获取所有EXIF信息的数组
            int[] MyPropertyIdList = Photograph.PropertyIdList;
            //利用number数量初始化
            PropertyItem[] Pi = new PropertyItem[MyPropertyIdList.Length];
            Metadata metaData = new Metadata();
            //写入各项的 hex code

            metaData.EquipmentMake.Hex = "10f";
            metaData.CameraModel.Hex = "110";
            metaData.DatePictureTaken.Hex = "9003";
            metaData.ExposureTime.Hex = "829a";
            metaData.Fstop.Hex = "829d";
            metaData.ShutterSpeed.Hex = "9201";
            metaData.MeteringMode.Hex = "9207";//光线测量方式
            metaData.Flash.Hex = "9209";
            metaData.FNumber.Hex = "829d";//值同fstop
            metaData.ExposureProg.Hex = "";
            metaData.SpectralSense.Hex = "8824";
            metaData.ISOSpeed.Hex = "8827";
            metaData.OECF.Hex = "8828";
            metaData.Ver.Hex = "9000";
            metaData.CompConfig.Hex = "9101";
            metaData.CompBPP.Hex = "9102";
            metaData.Aperture.Hex = "9202";
            metaData.Brightness.Hex = "9203";
            metaData.ExposureBias.Hex = "9204";
            metaData.MaxAperture.Hex = "9205";
            metaData.SubjectDist.Hex = "9206";
            metaData.LightSource.Hex = "9208";
            metaData.FocalLength.Hex = "920a";
            metaData.FPXVer.Hex = "a000";
            metaData.ColorSpace.Hex = "a001";
            metaData.FocalXRes.Hex = "a20e";
            metaData.FocalYRes.Hex = "a20f";
            metaData.FocalResUnit.Hex = "a210";
            metaData.ExposureIndex.Hex = "a215";
            metaData.SensingMethod.Hex = "a217";
            metaData.SceneType.Hex = "a301";
            metaData.CfaPattern.Hex = "a302";

            //ASCII码转字符串
            ASCIIEncoding ASCIIEncoding1 = new ASCIIEncoding();

            //If Photograph has EXIF data parse it
            int cntr = 0;
            int number = MyPropertyIdList.Length;
            // With no properties the loop is skipped, and only the size and resolution fields
            // below get values.
            if (number != 0)
            {
                foreach (int f in MyPropertyIdList)
                {
                    string str1 = "";
                    Pi[cntr] = Photograph.GetPropertyItem(f);
                    byte[] bytes = Photograph.GetPropertyItem(f).Value;
                    // str2 holds two hex digits per byte, joined by dashes in file order. For
                    // example, bytes 28, 0 give "1C-00", which the split turns into ["1C","00"];
                    // the F-stop and ISO cases parse this array.
                    string str2 = BitConverter.ToString(bytes);
                    string[] strarr1 = str2.Split(new char[] { '-' });
                    int id = Photograph.GetPropertyItem(f).Id;
                    // ToString("x") gives lowercase hex with no leading zeros or prefix, so the
                    // case labels must use that form, such as "a001" and not "A001".
                    string hex = id.ToString("x");
                    switch (hex)
                    {
                        //Make
                        case "10f":
                            metaData.EquipmentMake.RawValueAsString = BitConverter.ToString(Photograph.GetPropertyItem(f).Value);
                            metaData.EquipmentMake.DisplayValue = ASCIIEncoding1.GetString(Pi[cntr].Value);
                            break;
                        //Model
                        case "110":
                            metaData.CameraModel.RawValueAsString = BitConverter.ToString(Photograph.GetPropertyItem(f).Value);
                            metaData.CameraModel.DisplayValue = ASCIIEncoding1.GetString(Pi[cntr].Value);
                            break;
                        //Photo Taken
                        case "9003":
                            metaData.DatePictureTaken.RawValueAsString = BitConverter.ToString(Photograph.GetPropertyItem(f).Value);
                            metaData.DatePictureTaken.DisplayValue = ASCIIEncoding1.GetString(Pi[cntr].Value);
                            break;
                        //Metering mode
                        case "9207":
                            metaData.MeteringMode.RawValueAsString = BitConverter.ToString(Photograph.GetPropertyItem(f).Value);
                            // BitConverter.ToInt16 reads the first two bytes in machine byte
                            // order, which is little-endian on the usual platforms. It needs at
                            // least two bytes. For example, 02-00 gives 2, which maps to "Center
                            // Weighted Average".
                            metaData.MeteringMode.DisplayValue = LookupEXIFValue("MeteringMode", BitConverter.ToInt16(Photograph.GetPropertyItem(f).Value, 0).ToString());
                            break;
                        //Flash
                        case "9209":
                            metaData.Flash.RawValueAsString = BitConverter.ToString(Photograph.GetPropertyItem(f).Value);
                            metaData.Flash.DisplayValue = LookupEXIFValue("Flash", BitConverter.ToInt16(Photograph.GetPropertyItem(f).Value, 0).ToString());
                            break;
                        //Exposure time
                        case "829a":
                            metaData.ExposureTime.RawValueAsString = BitConverter.ToString(Photograph.GetPropertyItem(f).Value);
                            string strValue1 = "";

                            // Reads one Int32 per 4 bytes of the value and appends each one
                            // followed by "/". A rational stored as 1 and 250 gives "1/250/".
                            for (int i = 0; i < Photograph.GetPropertyItem(f).Len; i = i + 4)
                            {
                                strValue1 = strValue1 + (BitConverter.ToInt32(Photograph.GetPropertyItem(f).Value, i)).ToString() + "/";
                            }
                            // Drops the trailing "/" left by the loop, so "1/250/" becomes
                            // "1/250".
                            metaData.ExposureTime.DisplayValue = strValue1.Substring(0, strValue1.Length - 1);

                            break;
                        //F-stop
                        case "829d":
                            metaData.Fstop.RawValueAsString = BitConverter.ToString(Photograph.GetPropertyItem(f).Value);
                            // The first four byte strings are the numerator and the next four the
                            // denominator, so the value must hold at least 8 bytes. For example,
                            // 1C-00-00-00-0A-00-00-00 gives 28 / 10 = 2.8.
                            string[] strHold41 = new string[4];
                            //Concatenate str2 bytes 0 - 4;
                            strHold41[0] = strarr1[0];
                            strHold41[1] = strarr1[1];
                            strHold41[2] = strarr1[2];
                            strHold41[3] = strarr1[3];
                            double stHolder1;
                            stHolder1 = GetLongValue(strHold41);
                            string[] strHold51 = new string[4];
                            //Concatenate str2 bytes 4-8 bytes
                            strHold51[0] = strarr1[4];
                            strHold51[1] = strarr1[5];
                            strHold51[2] = strarr1[6];
                            strHold51[3] = strarr1[7];
                            double stHolder2;
                            stHolder2 = GetLongValue(strHold51);

                            double stHolder3;
                            stHolder3 = GetRationalValue(stHolder1, stHolder2);

                            // The computed F value goes to FNumber.DisplayValue, which shares this
                            // tag per the Hex labels, while Fstop keeps only the raw dump.
                            metaData.FNumber.DisplayValue = "F " + stHolder3.ToString();
                            break;
                        //Shutterspeed
                        case "9201":
                            metaData.ShutterSpeed.RawValueAsString = BitConverter.ToString(Photograph.GetPropertyItem(f).Value);

                            // The value is the APEX Tv, a signed rational: the exposure is 1/2^Tv s.
                            double shuttervalue1 = Math.Pow(2, GetRationalValue(BitConverter.ToInt32(Photograph.GetPropertyItem(f).Value, 0), BitConverter.ToInt32(Photograph.GetPropertyItem(f).Value, 4)));
                            // Tv = 7/1 gives 2^7 = 128, shown as "1/128s". A fractional Tv such as
                            // 5/2 gives 5.66 after rounding to two decimals.
                            strValue1 = Math.Round(shuttervalue1, 2).ToString();

                            metaData.ShutterSpeed.DisplayValue = "1/" + strValue1 + "s";
                            break;
                        //ExposureProgram
                        case "8822":
                            metaData.ExposureProg.RawValueAsString = BitConverter.ToString(Photograph.GetPropertyItem(f).Value);
                            metaData.ExposureProg.DisplayValue = LookupEXIFValue("ExposureProg", BitConverter.ToInt16(Photograph.GetPropertyItem(f).Value, 0).ToString());
                            break;
                        //SpectralSensitivity
                        case "8824":
                            metaData.SpectralSense.RawValueAsString = BitConverter.ToString(Photograph.GetPropertyItem(f).Value);
                            metaData.SpectralSense.DisplayValue = ASCIIEncoding1.GetString(Pi[cntr].Value);
                            break;
                        //ISO Speed Rating
                        case "8827":
                            str1 = "";
                            metaData.ISOSpeed.RawValueAsString = BitConverter.ToString(Photograph.GetPropertyItem(f).Value);

                            //Return ISO speed from camera
                            int nValuecount = strarr1.Length;
                            // Sums each byte times 256^i, reading the bytes as one little-endian
                            // integer over the whole value. For example, "64-00" gives 100 + 0 =
                            // 100.
                            double dblValue = 0;

                            for (int i = 0; i < nValuecount; i++)
                            {                               
                                dblValue = dblValue + (double.Parse((Convert.ToInt64(strarr1[i],16)).ToString("d")) * Math.Pow(16,i*2));
                            }

                            metaData.ISOSpeed.DisplayValue = dblValue.ToString();
                            break;
                        //Camera OECF
                        case "8828":
                            metaData.OECF.RawValueAsString = BitConverter.ToString(Photograph.GetPropertyItem(f).Value);
                            metaData.OECF.DisplayValue = ASCIIEncoding1.GetString(Pi[cntr].Value);
                            break;
                        //ExifVersion
                        case "9000":
                            metaData.Ver.RawValueAsString = BitConverter.ToString(Photograph.GetPropertyItem(f).Value);
                            // The version is four ASCII characters. Character 1 becomes the major
                            // part and characters 2 to 3 the minor part, so "0220" shows as
                            // "2.20". Fewer than four characters throws.
                            metaData.Ver.DisplayValue = ASCIIEncoding1.GetString(Pi[cntr].Value).Substring(1, 1) + "." + ASCIIEncoding1.GetString(Pi[cntr].Value).Substring(2, 2);
                            break;
                        //CompressedConfig
                        case "9101":
                            metaData.CompConfig.RawValueAsString = BitConverter.ToString(Photograph.GetPropertyItem(f).Value);
                            metaData.CompConfig.DisplayValue = LookupEXIFValue("CompConfig", BitConverter.ToInt16(Photograph.GetPropertyItem(f).Value, 0).ToString());
                            break;
                        //CompressedBitsPerPixel
                        case "9102":
                            metaData.CompBPP.RawValueAsString = BitConverter.ToString(Photograph.GetPropertyItem(f).Value);
                            // Only the first two bytes are read, as a signed 16-bit number; any
                            // later bytes of the value are ignored.
                            metaData.CompBPP.DisplayValue = BitConverter.ToInt16(Photograph.GetPropertyItem(f).Value, 0).ToString();
                            break;
                        //Aperture
                        case "9202":
                            str1 = "";
                            metaData.Aperture.RawValueAsString = BitConverter.ToString(Photograph.GetPropertyItem(f).Value);
                            // The value is a rational, numerator over denominator, shown with two
                            // decimals: 297/100 shows as "2.97".
                            str1 = GetRationalValue(BitConverter.ToUInt32(Photograph.GetPropertyItem(f).Value, 0), BitConverter.ToUInt32(Photograph.GetPropertyItem(f).Value, 4)).ToString("0.00");

                            metaData.Aperture.DisplayValue = str1;
                            break;
                        //Brightness
                        case "9203":
                            str1 = "";
                            metaData.Brightness.RawValueAsString = BitConverter.ToString(Photograph.GetPropertyItem(f).Value);
                            // Same rational rule as Aperture, signed.
                            str1 = GetRationalValue(BitConverter.ToInt32(Photograph.GetPropertyItem(f).Value, 0), BitConverter.ToInt32(Photograph.GetPropertyItem(f).Value, 4)).ToString("0.00");

                            metaData.Brightness.DisplayValue = str1;
                            break;
                        //ExposureBias
                        case "9204":
                            metaData.ExposureBias.RawValueAsString = BitConverter.ToString(Photograph.GetPropertyItem(f).Value);
                            // As with CompBPP, only the first two bytes are read, as a signed
                            // 16-bit number.
                            metaData.ExposureBias.DisplayValue = BitConverter.ToInt16(Photograph.GetPropertyItem(f).Value, 0).ToString();
                            break;
                        //MaxAperture
                        case "9205":
                            str1 = "";
                            metaData.MaxAperture.RawValueAsString = BitConverter.ToString(Photograph.GetPropertyItem(f).Value);
                            // Same rational rule as Aperture.
                            str1 = GetRationalValue(BitConverter.ToUInt32(Photograph.GetPropertyItem(f).Value, 0), BitConverter.ToUInt32(Photograph.GetPropertyItem(f).Value, 4)).ToString("0.00");

                            metaData.MaxAperture.DisplayValue = str1;
                            break;
                        //SubjectDistance
                        case "9206":
                            metaData.SubjectDist.RawValueAsString = BitConverter.ToString(Photograph.GetPropertyItem(f).Value);
                            // The bytes are decoded as ASCII text whatever type the tag holds.
                            metaData.SubjectDist.DisplayValue = ASCIIEncoding1.GetString(Pi[cntr].Value);
                            break;
                        //Lightsource
                        case "9208":
                            metaData.LightSource.RawValueAsString = BitConverter.ToString(Photograph.GetPropertyItem(f).Value);
                            metaData.LightSource.DisplayValue = LookupEXIFValue("LightSource", BitConverter.ToInt16(Photograph.GetPropertyItem(f).Value, 0).ToString());
                            break;
                        //FocalLength
                        case "920a":
                            str1 = "";
                            metaData.FocalLength.RawValueAsString = BitConverter.ToString(Photograph.GetPropertyItem(f).Value);
                            // Same rational rule as Aperture.
                            str1 = GetRationalValue(BitConverter.ToUInt32(Photograph.GetPropertyItem(f).Value, 0), BitConverter.ToUInt32(Photograph.GetPropertyItem(f).Value, 4)).ToString("0.00");
                            metaData.FocalLength.DisplayValue = str1;
                            break;

                        //FlashPixVersion
                        case "a000":
                            metaData.FPXVer.RawValueAsString = BitConverter.ToString(Photograph.GetPropertyItem(f).Value);
                            metaData.FPXVer.DisplayValue = ASCIIEncoding1.GetString(Pi[cntr].Value).Substring(1, 1) + "." + ASCIIEncoding1.GetString(Pi[cntr].Value).Substring(2, 2);
                            break;
                        //ColorSpace
                        case "a001":
                            metaData.ColorSpace.RawValueAsString = BitConverter.ToString(Photograph.GetPropertyItem(f).Value);
                            // Only the values 1 and 65535 get a display value; any other value
                            // leaves DisplayValue null. The value is unsigned, so bytes FF-FF read
                            // as 65535.
                            if (BitConverter.ToInt16(Photograph.GetPropertyItem(f).Value, 0).ToString() == "1") metaData.ColorSpace.DisplayValue = "RGB";
                            if (BitConverter.ToUInt16(Photograph.GetPropertyItem(f).Value, 0).ToString() == "65535") metaData.ColorSpace.DisplayValue = "Uncalibrated";
                            break;
                        //FocalXResolution
                        case "a20e":
                            metaData.FocalXRes.RawValueAsString = BitConverter.ToString(Photograph.GetPropertyItem(f).Value);
                            metaData.FocalXRes.DisplayValue = BitConverter.ToInt16(Photograph.GetPropertyItem(f).Value, 0).ToString();
                            break;
                        //FocalYResolution
                        case "a20f":
                            metaData.FocalYRes.RawValueAsString = BitConverter.ToString(Photograph.GetPropertyItem(f).Value);
                            metaData.FocalYRes.DisplayValue = BitConverter.ToInt16(Photograph.GetPropertyItem(f).Value, 0).ToString();
                            break;
                        //FocalResolutionUnit
                        case "a210":
                            metaData.FocalResUnit.RawValueAsString = BitConverter.ToString(Photograph.GetPropertyItem(f).Value);
                            // Codes 1 to 3 are mapped; any other code leaves DisplayValue null.
                            string tempString = (BitConverter.ToInt16(Photograph.GetPropertyItem(f).Value, 0).ToString());
                            if (tempString == "1") metaData.FocalResUnit.DisplayValue = "没有单位";
                            if (tempString == "2") metaData.FocalResUnit.DisplayValue = "英尺";
                            if (tempString == "3") metaData.FocalResUnit.DisplayValue = "厘米";
                            break;
                        //ExposureIndex
                        case "a215":
                            metaData.ExposureIndex.RawValueAsString = BitConverter.ToString(Photograph.GetPropertyItem(f).Value);
                            metaData.ExposureIndex.DisplayValue = ASCIIEncoding1.GetString(Pi[cntr].Value);
                            break;
                        //SensingMethod
                        case "a217":
                            tempString = BitConverter.ToInt16(Photograph.GetPropertyItem(f).Value, 0).ToString();
                            metaData.SensingMethod.RawValueAsString = BitConverter.ToString(Photograph.GetPropertyItem(f).Value);
                            // Only code 2 gets a display value; any other code leaves it null
                            // while the raw dump is still filled.
                            if (tempString == "2") metaData.SensingMethod.DisplayValue = "1 chip color area sensor";
                            break;
                        //SceneType
                        case "a301":
                            metaData.SceneType.RawValueAsString = BitConverter.ToString(Photograph.GetPropertyItem(f).Value);
                            // The display value is the same hex dump as the raw value.
                            metaData.SceneType.DisplayValue = BitConverter.ToString(Photograph.GetPropertyItem(f).Value);
                            break;
                        //CfaPattern
                        case "a302":
                            metaData.CfaPattern.RawValueAsString = BitConverter.ToString(Photograph.GetPropertyItem(f).Value);
                            metaData.CfaPattern.DisplayValue = BitConverter.ToString(Photograph.GetPropertyItem(f).Value);
                            break;
                        // Tags not listed are skipped, but cntr still advances, so Pi stays
                        // aligned with the id list.
                        default:
                            break;
                    }
                    cntr = cntr + 1;
                }
            }
            //Pick out important items
            metaData.XResolution.DisplayValue = Photograph.HorizontalResolution.ToString();
            metaData.YResolution.DisplayValue = Photograph.VerticalResolution.ToString();
            metaData.ImageHeight.DisplayValue = Photograph.Height.ToString();
            metaData.ImageWidth.DisplayValue = Photograph.Width.ToString();
            // Disposing releases the file that FromFile keeps open. By this point every value has
            // been copied into strings.
            Photograph.Dispose();
            return metaData;
        }

        /// <summary>
        /// Treats element i as a two-digit hex byte weighted by 256^i, a little-endian read.
        /// ["1C","00","00","00"] gives 28, and ["00","01"] gives 256. A string that is not valid
        /// hex makes Convert.ToInt64 throw FormatException.
        /// </summary>
        private static double GetLongValue(string[] longValueArr)
        {

            int nValuecount = longValueArr.Length;
            double dblValue = 0;

            for (int i = 0; i < nValuecount; i++)
            {
                dblValue = dblValue + (double.Parse((Convert.ToInt64(longValueArr[i], 16)).ToString("d")) * Math.Pow(16, i * 2));
            }
            return dblValue;
        }

        /// <summary>
        /// Combines two hex byte strings as low + high × 256. For example, "10" and "01" give 16 +
        /// 256 = 272.
        /// </summary>
        private static double GetLongValue(string longValueLow, string longValueHigh)
        {
            double dblValue = 0;
            dblValue = double.Parse((Convert.ToInt64(longValueLow, 16)).ToString("d")) + (double.Parse((Convert.ToInt64(longValueHigh, 16)).ToString("d")) * Math.Pow(16, 2));
            return dblValue;
        }

        /// <summary>
        /// Plain double division, so a zero denominator gives Infinity, or NaN for 0/0, rather than
        /// throwing, and that text flows into the display value.
        /// </summary>
        private static double GetRationalValue(double numerator, double denominator)
        {
            return (numerator / denominator);
        }

        /// <summary>
        /// Caps each dimension at its own limit, independently, and does not keep the aspect ratio.
        /// An image smaller than both limits is copied at its own size, never enlarged.
        /// </summary>
        static public void picResized(string originalImagePath, string thumbnailPath, int width, int height)
        {
            #region convert picture Ex.
            System.Drawing.Image originalImage = System.Drawing.Image.FromFile(originalImagePath);
            int tWidth = 0;
            int tHeight = 0;
            
            // The four conditions cover every case, so exactly one branch runs. With limits
            // 800x600: a 1600x900 source gives 800x600, which stretches it; 500x900 gives 500x600;
            // 1000x400 gives 800x400; 300x200 stays 300x200.
            if ((originalImage.Width > width) && (originalImage.Height <= height))
            {
                tWidth = width;
                tHeight = originalImage.Height;
            }
            if ((originalImage.Width <= width) && (originalImage.Height > height))
            {

                tWidth = originalImage.Width;
                tHeight = height;

            }
            if ((originalImage.Width > width) && (originalImage.Height > height))
            {
                tWidth = width;
                tHeight = height;

            }
            if ((originalImage.Width <= width) && (originalImage.Height <= height))
            {
                tWidth = originalImage.Width;
                tHeight = originalImage.Height;
            }


            int x = 0;
            int y = 0;
            // The new Bitmap has the GDI+ default 32-bit ARGB format. A zero or negative size,
            // from a zero limit, makes this constructor throw.
            Image bitmap = new System.Drawing.Bitmap(tWidth, tHeight);
            Graphics graphics = System.Drawing.Graphics.FromImage(bitmap);
            graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.High;
            graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;

            //设置画布的描绘质量
            graphics.Clear(System.Drawing.Color.Transparent);
            graphics.DrawImage(originalImage, x, y, tWidth, tHeight);

            try
            {
                // The output is always encoded as JPEG, whatever extension thumbnailPath has, so
                // any transparency is lost.
                bitmap.Save(thumbnailPath, System.Drawing.Imaging.ImageFormat.Jpeg);
            }
            catch (System.Exception e)
            {
                throw e;
            }
            finally
            {
                // The finally runs whether or not Save throws, so the source file is released
                // either way.
                originalImage.Dispose();
                bitmap.Dispose();
                graphics.Dispose();
            }
            #endregion
        }


        /// <summary>
        /// 自动缩小(大)图片
        /// </summary>
        /// <param name="strOldPic">要缩小的原图地址</param>
        /// <param name="strNewPic">缩小后的新图地址</param>
        /// <param name="intWidth">要缩小到的宽度</param>
        /// <param name="intHeight">要缩小到的高度</param>
        public static void SmallPic(string strOldPic, string strNewPic, int intWidth, int intHeight)
        {
            // Stretches to exactly intWidth x intHeight with no aspect check. Both bitmaps are
            // disposed in finally, which releases the source file.
            System.Drawing.Bitmap objPic = null, objNewPic = null;

            try
            {
                objPic = new System.Drawing.Bitmap(strOldPic);
                //缩小图片到显示区域
                objNewPic = new System.Drawing.Bitmap(objPic, intWidth, intHeight);
                // The extension of strNewPic does not pick the format. Bitmap.Save(string) uses
                // the image's own format, and for a freshly built bitmap GDI+ falls back to its
                // PNG encoder.
                objNewPic.Save(strNewPic);
            }
            catch (System.Exception e)
            {
                throw e;
            }
            finally
            {
                if (objPic != null) objPic.Dispose();
                if (objNewPic != null) objNewPic.Dispose();
            }
        }

        /// <summary>
        /// 自动调节图片的宽度,即指定宽度后自动计算新高度
        /// </summary>
        /// <param name="strOldPic">要调节的原图地址</param>
        /// <param name="strNewPic">调节后的新图地址</param>
        /// <param name="intWidth">要缩小或放大到的宽度</param>
        public static void SmallPicWidth(string strOldPic, string strNewPic, float intWidth)
        {
            // Same structure as SmallPic: the new bitmap's format follows Save(string) rather than
            // the file extension, and both bitmaps are disposed in finally.
            System.Drawing.Bitmap objPic = null, objNewPic = null;

            try
            {
                // The new height is (intWidth / Width) × Height in float, cut down by the int
                // cast. A 1000x750 source at width 400 gives 300, and 1000x333 at width 400 gives
                // 133.2, which becomes 133. A result below 1 makes the Bitmap constructor throw.
                objPic = new System.Drawing.Bitmap(strOldPic);
                //求出图片的等比率新高度
                float intHeight = (intWidth / objPic.Width) * objPic.Height;
                //采用自动插值缩小和放大图片到显示区域
                objNewPic = new System.Drawing.Bitmap(objPic, (int)intWidth, (int)intHeight);


                objNewPic.Save(strNewPic);

            }
            catch (System.Exception e)
            {
                throw e;
            }
            finally
            {
                if (objPic != null) objPic.Dispose();
                if (objNewPic != null) objNewPic.Dispose();
            }
        }

        /// <summary>
        /// 自动调节图片的高度,即指定高度后自动计算新宽度
        /// </summary>
        /// <param name="strOldPic">要调节的原图地址</param>
        /// <param name="strNewPic">调节后的新图地址</param>
        /// <param name="intHeight">要缩小或放大到的高度</param>
        public static void SmallPicHeight(string strOldPic, string strNewPic, float intHeight)
        {
            // Mirrors SmallPicWidth, but the height is fixed and the width is derived from it.
            System.Drawing.Bitmap objPic = null, objNewPic = null;

            try
            {
                // The new width is (intHeight / Height) × Width, cut down by the int cast. A
                // 1000x750 source at height 300 gives width 400, and at height 100 gives 133.33,
                // which becomes 133.
                objPic = new System.Drawing.Bitmap(strOldPic);
                //求出图片的等比率新宽度
                float intWidth = (intHeight / objPic.Height) * objPic.Width;
                //采用自动插值缩小和放大图片到显示区域
                objNewPic = new System.Drawing.Bitmap(objPic, (int)intWidth, (int)intHeight);
                objNewPic.Save(strNewPic);
            }
            catch (System.Exception e)
            {
                throw e;
            }
            finally
            {
                if (objPic != null) objPic.Dispose();
                if (objNewPic != null) objNewPic.Dispose();
            }
        }


        /// <summary>
        /// Writes the text in 32-point white Verdana at (10,10) on a copy of the image. There is no
        /// wrapping or scaling, so long text past the right edge is clipped.
        /// </summary>
        static public void addWordWaterMark(string waterMarkWord, string picPath)
        {
            System.Drawing.Image image = System.Drawing.Image.FromFile(picPath);
            // Graphics.FromImage throws for images with an indexed pixel format, such as many
            // GIFs, so those files fail here.
            System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(image);
            g.DrawImage(image, 0, 0, image.Width, image.Height);
            System.Drawing.Font f = new System.Drawing.Font("Verdana", 32); ;
            System.Drawing.Brush b = new System.Drawing.SolidBrush(System.Drawing.Color.White);

            string s = waterMarkWord;
            g.DrawString(s, f, b, 10, 10);
            g.Dispose();
            f.Dispose();
            b.Dispose();
            // Inserts "watered" before the last dot: "img/a.jpg" becomes "img/awatered.jpg". If
            // the path has no dot, LastIndexOf returns -1 and Substring throws. A dot that appears
            // only in a folder name puts the insert inside that folder name.
            string lastPath = picPath.Substring(0, picPath.LastIndexOf(".")) + "watered" + picPath.Substring(picPath.LastIndexOf("."));
            // Save(string) keeps the loaded image's format. Saving to a different path from the
            // one FromFile still holds open avoids writing over the locked source.
            image.Save(lastPath);
            image.Dispose();
        }
        /// <summary>
        /// Draws the mark at full size in the bottom-right corner. If the mark is larger than the
        /// photo, the offset goes negative and the part past the top or left edge is clipped. The
        /// output path follows the same "watered" rule as the text mark.
        /// </summary>
        static public void addPicWaterMark(string waterMarkPicPath, string picPath)
        {
            System.Drawing.Image image = System.Drawing.Image.FromFile(picPath);

            System.Drawing.Image waterMarkImage = System.Drawing.Image.FromFile(waterMarkPicPath);

            // As with the text mark, images with an indexed pixel format make Graphics.FromImage
            // throw.
            Graphics g = Graphics.FromImage(image);
            // The source rectangle is the whole mark in pixels and the destination has the same
            // size, so no scaling happens. A 800x600 photo with a 200x50 mark puts the mark at
            // (600,550).
            g.DrawImage(waterMarkImage, new Rectangle(image.Width - waterMarkImage.Width, image.Height - waterMarkImage.Height, waterMarkImage.Width, waterMarkImage.Height), 0, 0, waterMarkImage.Width, waterMarkImage.Height, GraphicsUnit.Pixel);
            g.Dispose();
            // The mark is released once drawn. The photo stays open until after Save, since its
            // pixels are what get written.
            waterMarkImage.Dispose();
            string lastPath = picPath.Substring(0, picPath.LastIndexOf(".")) + "watered" + picPath.Substring(picPath.LastIndexOf("."));
            image.Save(lastPath);
            image.Dispose();
        }
    }
}
