/*
 * Maps a data-set message to nested lists and back: data ID, event ID, then a list of data sets,
 * each holding a set ID and a list of name/value pairs. The constructor walks the body by fixed
 * positions. Encoding rebuilds the same three-level shape from DataSets and their DataValueItem
 * entries when no body exists yet. Names and values stay raw item messages in both directions.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace SCADA.SECS
{

    [Description("")]
    public class S6F3 : BaseSxFx
    {
        /// <summary>
        /// 数据集ID
        /// </summary>
        public object DATAID { get; set; }
        /// <summary>
        /// 事件ID如 2001/2002
        /// </summary>
        public object CEID { get; set; }
        /// <summary>
        /// 报告集
        /// </summary>
        public List<DataSet> DataSets { get; set; } = new List<DataSet>();


        /// <summary>
        /// DataSets starts as an empty list, so encoding a new message with no data sets yields an
        /// empty third item.
        /// </summary>
        public S6F3() { }
        public S6F3(List<byte> bytes) : base(bytes)
        {
            DATAID = MessageBody.SubMessageBody[0].Message;
            CEID = MessageBody.SubMessageBody[1].Message;
            // For two data sets with three values each, the third item has two children, and the
            // second child of each set holds three name/value pairs.
            DataSets = MessageBody.SubMessageBody[2].SubMessageBody.Select(t => new DataSet
            {
                DSID = t.SubMessageBody[0].Message,
                DataValues = t.SubMessageBody[1].SubMessageBody.Select(p => new DataValueItem
                {
                    DVNAME = p.SubMessageBody[0].Message,
                    DVVAL = p.SubMessageBody[1].Message
                }).ToList()

            }).ToList();

        }

        public override List<byte> Encoding()
        {
            // A body that is already present is encoded unchanged. Otherwise DataValues is read
            // for every set, so each DataSet needs it assigned.
            if (MessageBody == null)
            {
                MessageBody = new MessageBody
                {
                    SubMessageBody = new List<MessageBody> {
                        SECSEx.ObjToMessage(DATAID),
                        SECSEx.ObjToMessage(CEID),
                        new MessageBody
                        { SubMessageBody= DataSets.Select(t=> new MessageBody
                        {
                            SubMessageBody = new List<MessageBody>
                            {
                                SECSEx.ObjToMessage(t.DSID),
                                new MessageBody
                                {
                                    SubMessageBody = t.DataValues.Select(p=>new MessageBody
                                    {
                                        SubMessageBody = new List<MessageBody>
                                        {
                                            SECSEx.ObjToMessage(p.DVNAME),
                                            SECSEx.ObjToMessage(p.DVVAL)
                                        }
                                    }).ToList()
                                }
                            }
                        }).ToList()}
                    }
                };
            }
            return base.Encoding();
        }
    }





    /// <summary>
    /// One set in the third item: DSID is its first child and DataValues its second.
    /// </summary>
    public class DataSet
    {
        /// <summary>
        /// 对应EventReport ReportID
        /// </summary>
        public object DSID { get; set; }
        public List<DataValueItem> DataValues { get; set; }
    }
    /// <summary>
    /// One pair, whose first child is the name and second child the value.
    /// </summary>
    public class DataValueItem
    {
        public object DVNAME { get; set; }
        public object DVVAL { get; set; }
    }
}
