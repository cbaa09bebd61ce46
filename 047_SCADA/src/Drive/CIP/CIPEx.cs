/*
 * Turns a dotted tag path into symbolic path segments. Each part is written as 0x91, a length byte
 * and its UTF-8 name padded to an even size. One element segment follows for each comma-separated
 * index inside brackets. Purely numeric parts are skipped.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace SCADA.Drive.CIP
{
    public static class CIPEx
    {
        public static List<byte> EncodeCIPTagName(this string tagName)
        {
            var bytes = new byte[] { };
            using (var ms = new MemoryStream())
            {
                // For "Prog.Arr[3,300]", Prog gives 91 04 P r o g, Arr gives 91 03 A r r 00, index
                // 3 gives 28 03 and index 300 gives 29 00 2C 01.
                var paths = tagName.Split(new char[] { '.' }, StringSplitOptions.RemoveEmptyEntries);
                for (int i = 0; i < paths.Length; i++)
                {
                    if (Regex.IsMatch(paths[i], @"^\d{1,}$"))//数组检查，CIP不再有数组Index 检查
                        continue;
                    var arrs = string.Empty;
                    var arr = paths[i].IndexOf('[');
                    var arrEndIndex = paths[i].IndexOf(']');
                    // The bracket must follow at least one character; a part that starts with '['
                    // is written whole as a name.
                    var isArr = arr > 0 && arrEndIndex > 0 && arrEndIndex > arr;
                    if (isArr)
                    {
                        // 数组长度检查。
                        arrs = paths[i].Substring(arr + 1, arrEndIndex - arr - 1);
                        paths[i] = paths[i].Substring(0, arr);
                    }

                    // 外部数据。
                    ms.WriteByte(0x91);
                    ms.WriteByte((byte)paths[i].Length);
                    var tagBytes = Encoding.UTF8.GetBytes(paths[i]);
                    ms.Write(tagBytes, 0, tagBytes.Length);
                    if (tagBytes.Length % 2 == 1)
                    {
                        ms.WriteByte(0);
                    }
                    if (!string.IsNullOrEmpty(arrs))
                    {
                        // 写入数组长度。
                        var arrsItem = arrs.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                        for (int j = 0; j < arrsItem.Length; j++)
                        {
                            // A non-numeric index makes Convert.ToInt32 throw out of this method.
                            var arrLen = Convert.ToInt32(arrsItem[j]);
                            if (arrLen < 256)
                            {
                                ms.WriteByte(0x28);
                                ms.WriteByte((byte)arrLen);
                            }
                            else
                            {
                                ms.WriteByte(0x29);
                                ms.WriteByte(0x00);
                                // Only the two low bytes are kept, so indices above 65535 lose
                                // their upper bits.
                                ms.WriteByte(BitConverter.GetBytes(arrLen)[0]);
                                ms.WriteByte(BitConverter.GetBytes(arrLen)[1]);
                            }
                        }
                    }
                }
                bytes = ms.ToArray();
            }
            return bytes.ToList();
        }


    }
}
