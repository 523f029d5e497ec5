/*
 * Holds the settings and the latest results of one scan application: whether it is selected, two
 * auto-export schedules, transmittance QC windows, four detector data lists and a run time.
 * Changing Name or Selected tells the owning ApplicationList, which receives an ItemChanged event
 * for this item's index. Serialize and DeSerialize write and read every field by position, after
 * the base MBRObj fields, so the two methods must always list the fields in the same order.
 * Auto_Export writes a snapshot to a numbered .spe file in the folder given by Name, and the
 * snapshot carries the time of the export.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.IO;
 
using System.Drawing.Drawing2D;
 
 
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using GalmeLio;

namespace GalmeLio
{
    [Serializable()]
    public class Application : MBRObj
    {

        public string Name
        {

            get
            {
                return name;
            }

            set
            {
                // Returning early when the value is equal avoids sending a list-change
                // notification for no real change.
                if (Name == value) return;
                name = value;
                OnRecordChanged(); // 会involve到Serializeable, 對於boolean, string和Enum類型是OK的, 
               // 若為struct類型, 我们不知道Struct中的具体元素，就需要我们自己在Struct中写onChanged。
                MemberModified = true;
 
            }
        }
        public bool Selected
        {
            get
            {
                // Selected reads and writes the activated field inherited from MBRObj, so it is
                // the same flag that Serialize writes first after the base fields.
                return( activated );
            }
            set
            {
                if (Selected == value) return;
                this.activated = value;
                OnRecordChanged(); 
            }
        }


        /// <summary>
        /// Sends an ItemChanged event carrying this item's position in the owner list; nothing is
        /// sent while the item has no owner list.
        /// </summary>
        public virtual void OnRecordChanged()
        {
            if (OwnerList != null)
                OwnerList.OnRecordChanged(new System.ComponentModel.ListChangedEventArgs(ListChangedType.ItemChanged, OwnerList.IndexOf(this)));
        }
        /// <summary>
        /// OwnerList wraps the public ownerList field, so both names refer to the same owner.
        /// </summary>
        internal virtual ApplicationList OwnerList
        {
            get { return ownerList; }
            set
            {
                ownerList = value;
            }
        }

        #region UV, 可見光專有
        /// <summary>
        /// Chooses which QC check applies; each of the qCShort and qCLong groups below is a start,
        /// end and limit triple for one side.
        /// </summary>
        public enum_TransmittanceQCTypes transmittanceQCTypes = enum_TransmittanceQCTypes.BandPass;
        public enum enum_TransmittanceQCTypes { BandPass, SidesPass, ShortPass, LongPass }

        public float qCShortStart = 400;
        public float qCShortEnd = 410;
        public float qCShortLimit = 50;
        public float qCLongStart = 700;
        public float qCLongEnd = 710;
        public float qCLongLimit = 50;

        #endregion

        #region curState

        /// <summary>
        /// The constructor fills all four lists, and Serialize and DeSerialize call into them
        /// without a null check, so they must stay non-null.
        /// </summary>
        public DetectorDataList curDetectorDataList_Intensity_Blank = null;
        public DetectorDataList curDetectorDataList_Intensity_Sample = null;
        public DetectorDataList curDetectorDataList_Transmittion = null;
        public DetectorDataList curDetectorDataList_Absorption = null;
 
        /// <summary>
        /// Starts as the construction time; DeSerialize replaces it with the stored value, and
        /// Auto_Export replaces it only while it writes.
        /// </summary>
        public DateTime dateTimeRun = DateTime.Now;

        #endregion

        public Application( object parent ): base( parent )  
        {
            // Each list is created as DataSavedInFile, and its name is set to the name of the
            // field that holds it.
            curDetectorDataList_Intensity_Blank = new DetectorDataList(this, DetectorDataList.enum_Usage.DataSavedInFile);
            curDetectorDataList_Intensity_Blank.name = "curDetectorDataList_Intensity_Blank";

            curDetectorDataList_Intensity_Sample = new DetectorDataList(this, DetectorDataList.enum_Usage.DataSavedInFile);
            curDetectorDataList_Intensity_Sample.name = "curDetectorDataList_Intensity_Sample";


            curDetectorDataList_Transmittion = new DetectorDataList(this, DetectorDataList.enum_Usage.DataSavedInFile);
            curDetectorDataList_Transmittion.name = "curDetectorDataList_Transmittion";
            curDetectorDataList_Absorption = new DetectorDataList(this, DetectorDataList.enum_Usage.DataSavedInFile);
            curDetectorDataList_Absorption.name = "curDetectorDataList_Absorption";
        }

        /// <summary>
        /// Works with scanIntervals and totalIntervals; Serialize stores all three, together with
        /// the time-based trio below.
        /// </summary>
        public bool auto_Export_ByScanIntervals = false;
        public int scanIntervals = 10;
        public int totalIntervals = 60;


        public bool auto_Export_ByTimeIntervals = false; 
        public int timeIntervals = 1; // 2013年6月4日, 每次掃描結束, 多少秒, 自動保存. 原因: 掃描速度可能是每秒10次, 那様肯定合造成頻繁寫到硬盘. 
        public int totalSeconds = 60; // 灵活性留多一些, 以後也許想要變做掃描進度條, 顯示 10 / 60 秒. (未來留一點可能)

        /// <summary>
        /// IndexInList and IndexInList_1_Based read this field directly, so they throw
        /// NullReferenceException while it is null.
        /// </summary>
        public ApplicationList ownerList = null;



        /// <summary>
        /// Order on the stream: base fields, activated, the scan-export trio, the time-export trio,
        /// the QC type with its six limits, the four lists, then dateTimeRun; DeSerialize reads in
        /// exactly this order.
        /// </summary>
        public override void Serialize(Stream stream, IFormatter formatter)
        {

            base.Serialize(stream, formatter);
            formatter.Serialize(stream, activated);
            formatter.Serialize(stream, auto_Export_ByScanIntervals);
            formatter.Serialize(stream, scanIntervals);
            formatter.Serialize(stream, totalIntervals);

            formatter.Serialize(stream, auto_Export_ByTimeIntervals);
            formatter.Serialize(stream, timeIntervals);
            formatter.Serialize(stream, totalSeconds);

            formatter.Serialize(stream, transmittanceQCTypes);
            formatter.Serialize(stream, qCShortStart);
            formatter.Serialize(stream, qCShortEnd);
            formatter.Serialize(stream, qCShortLimit);
            formatter.Serialize(stream, qCLongStart);
            formatter.Serialize(stream, qCLongEnd);
            formatter.Serialize(stream, qCLongLimit);

            curDetectorDataList_Intensity_Blank.Serialize(stream, formatter);
            curDetectorDataList_Intensity_Sample.Serialize(stream, formatter);
            curDetectorDataList_Transmittion.Serialize(stream, formatter);
            curDetectorDataList_Absorption.Serialize(stream, formatter);
            formatter.Serialize(stream, dateTimeRun);
        }

        public override bool DeSerialize(Stream stream, IFormatter formatter)
        {

            // The base fields are read first, as Serialize wrote them first.
            base.DeSerialize(stream, formatter);

            // Each cast unboxes the next value on the stream; a stream written in another order
            // throws InvalidCastException here.
            activated = (System.Boolean)formatter.Deserialize(stream);
            
            auto_Export_ByScanIntervals = (System.Boolean)formatter.Deserialize(stream);
            scanIntervals = (System.Int32)formatter.Deserialize(stream);
            totalIntervals = (System.Int32)formatter.Deserialize(stream);
 
            auto_Export_ByTimeIntervals = (System.Boolean)formatter.Deserialize(stream); 
            timeIntervals = (System.Int32)formatter.Deserialize(stream);
            totalSeconds = (System.Int32)formatter.Deserialize(stream);


            transmittanceQCTypes = (Application.enum_TransmittanceQCTypes)formatter.Deserialize(stream);
            qCShortStart = (System.Single)formatter.Deserialize(stream);
            qCShortEnd = (System.Single)formatter.Deserialize(stream);
            qCShortLimit = (System.Single)formatter.Deserialize(stream);
            qCLongStart = (System.Single)formatter.Deserialize(stream);
            qCLongEnd = (System.Single)formatter.Deserialize(stream);
            qCLongLimit = (System.Single)formatter.Deserialize(stream);

            curDetectorDataList_Intensity_Blank.DeSerialize(stream, formatter);
            curDetectorDataList_Intensity_Sample.DeSerialize(stream, formatter);
            curDetectorDataList_Transmittion.DeSerialize(stream, formatter);
            curDetectorDataList_Absorption.DeSerialize(stream, formatter);
            dateTimeRun = (System.DateTime)formatter.Deserialize(stream);
            return (true);
        }

        public int IndexInList
        {
            get
            {
                return( ownerList.IndexOf( this ) );
            }
        }

        public int IndexInList_1_Based
        {
            get
            {
                // For example, the third item in the list has index 2 and returns 3.
                return( ownerList.IndexOf( this ) + 1 );
            }
        }

        public void Auto_Export(int count_Auto_Export)
        {

            BinaryFormatter formatter = new BinaryFormatter();
            // Name is used as a folder path. For example, Name "Run1" and count 0 give
            // "Run1\IntervaledApplication_1.spe".
            string FullFileName = this.Name + "\\" + "IntervaledApplication" + "_" + (count_Auto_Export+1).ToString() + ".spe";
            // FileMode.Create replaces any file that already has this name.
            Stream dstream = new FileStream(FullFileName, FileMode.Create, FileAccess.ReadWrite, FileShare.Read);

            // The current time goes into the file only; restoring the value afterwards leaves the
            // original run time in memory.
            System.DateTime dateTimeRun_Backup = this.dateTimeRun;
            this.dateTimeRun = System.DateTime.Now; 
            this.Serialize(dstream, formatter);
            this.dateTimeRun = dateTimeRun_Backup;  // 記得改回程式原來的.

            dstream.Close();
 
        }

    }
}
