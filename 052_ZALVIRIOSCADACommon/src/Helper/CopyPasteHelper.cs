/*
 * Routes copy, cut and paste through one CopyPasteObject shared by the whole process; Cut differs
 * from Copy only by passing true as the second argument.
 */
using System.Collections.Generic;

namespace ZALVIRIO.SCADA.Common.Helper
{
   public static class CopyPasteHelper
    {
        private static CopyPasteObject _copyPasteObject;

        internal static CopyPasteObject CopyPasteObject
        {
            // Created on first use if nothing was assigned.
            get => _copyPasteObject ?? (_copyPasteObject = new CopyPasteObject());
            set => _copyPasteObject = value;
        }

        public static void Copy(List<object> objs)
        {
            CopyPasteObject.Copy(objs, false);
        }
        public static void Cut(List<object> objs)
        {
            CopyPasteObject.Copy(objs, true);
        }

        public static List<object> Paste()
        {
            return CopyPasteObject.Paste();
        }
    }
}
