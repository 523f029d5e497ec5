/*
 * Each DetectorPoint holds one sample value (`response`), a lazily derived wavelength and two
 * lists of calibration floats, and writes and reads them in a fixed order through an `IFormatter`.
 * When the point is inserted into a `DetectorPointList`, that list sets `OwnerList`. The point's
 * position in that list then drives several things: the pixel used to derive its wavelength, its
 * x-axis value in `Time`, and which blank and sample intensity points it is paired with.
 * `response` also serves as a cache: `Transmition` and `Absorption` compute a value into it while
 * it is still -1. Setting `Response` raises an ItemChanged notification through the owning list.
 */
using System;
using System.Runtime.Serialization;
using System.IO;

namespace GalmeLio
{
	[Serializable]
    public class DetectorPoint : MBRObj
    {
        /// <summary>
        /// -1 marks "not computed yet"; `Transmition` and `Absorption` fill it on first read and
        /// return the stored value after that.
        /// </summary>
        public float response = -1;
        /// <summary>
        /// -1 means not derived yet; `WaveLength` computes and stores the value on first read.
        /// </summary>
        public float waveLength = -1;
        /// <summary>
        /// Elements must be boxed floats, because `Serialize` casts each element to float and any
        /// other boxed type throws InvalidCastException.
        /// </summary>
        public System.Collections.ArrayList caliIntensities = new System.Collections.ArrayList();
        public System.Collections.ArrayList caliFactors = new System.Collections.ArrayList();

        /// <summary>
        /// Reports an ItemChanged for this point's current index. Does nothing when the point
        /// belongs to no list.
        /// </summary>
        public virtual void OnRecordChanged()
        {
            if (OwnerList != null)
                OwnerList.OnRecordChanged(new System.ComponentModel.ListChangedEventArgs(System.ComponentModel.ListChangedType.ItemChanged, OwnerList.IndexOf(this)));
        }
        internal virtual DetectorPointList OwnerList
        {
            get { return ownerList; }
            set
            {
                ownerList = value;
            }
        }

        public DetectorPoint(object parent)
            : base(parent)
        {
        }

        public DetectorPoint(object parent, float response)
            : base(parent)
        {
            this.response = response;
        }

        /// <summary>
        /// Writes, in order: `response`, `waveLength`, the count and values of `caliIntensities`,
        /// then the count and values of `caliFactors`. `DeSerialize` reads in exactly this order,
        /// so both methods must change together.
        /// </summary>
        public override void Serialize(System.IO.Stream stream, IFormatter formatter)
        {
            formatter.Serialize(stream, response);
            formatter.Serialize(stream, waveLength);

            formatter.Serialize(stream, caliIntensities.Count);
            for (int i = 0; i < caliIntensities.Count; i++)
            {
                formatter.Serialize(stream, (float)caliIntensities[i]);
            }

            formatter.Serialize(stream, caliFactors.Count);
            for (int i = 0; i < caliFactors.Count; i++)
            {
                formatter.Serialize(stream, (float)caliFactors[i]);
            }            
        }

        /// <summary>
        /// Appends to the calibration lists rather than replacing them, and returns true whenever
        /// no exception is thrown. A stream value of the wrong type fails at the cast.
        /// </summary>
        public override bool DeSerialize(System.IO.Stream stream, IFormatter formatter)
        {
            response = (float)formatter.Deserialize(stream);
            waveLength = (float)formatter.Deserialize(stream);
            int nTmp = (int)formatter.Deserialize(stream);
            for (int i = 0; i < nTmp; i++)
            {
                // A boxed int placeholder is added and then overwritten with the float at index i.
                // This relies on the list being empty on entry, so that index i is the slot just
                // added.
                caliIntensities.Add(0);
                caliIntensities[i] = (float)formatter.Deserialize(stream);
            }

            nTmp = (int)formatter.Deserialize(stream);
            for (int i = 0; i < nTmp; i++)
            {
                caliFactors.Add(0);
                caliFactors[i] = (float)formatter.Deserialize(stream);
            }
            return true;
        }

        public DetectorPointList ownerList = null;
        /// <summary>
        /// Gives the x-axis value: the wavelength in wavelength-axis mode, otherwise the 0-based
        /// index. For example, the third point returns 2.
        /// </summary>
        public float Time
        {
            get
            {
                DetectorDataList detectorDataList = (DetectorDataList)Get_ParentObject("DetectorDataList");
                if (detectorDataList.axisUnit == DetectorDataList.enum_AxisUnit.WavelengthAsXAxisUnit)
                {
                    return WaveLength;
                }
                else
                {
                    return IndexInList;
                }
            }
        }

        /// <summary>
        /// The pixel passed is 1-based, so the first point asks for pixel 1. Once computed, the
        /// value stays cached even if the point later moves within the list.
        /// </summary>
        public float WaveLength
        {
            get
            {
                if (waveLength == -1)
                {
                    DetectorData detectorData = (DetectorData)Get_ParentObject("DetectorData");
                    waveLength = detectorData.GetWaveLengthFromPixel(IndexInList_1_Based);
                }
                    return waveLength;
            }
        }

        public float Response
        {
            get { return response; }
            set
            {                
                // Equal values return early, so no ItemChanged notification is raised for a no-op
                // assignment.
                if (Response == value)
                    return;
                response = value;
                OnRecordChanged();
            }
        }

        /// <summary>
        /// Finds the matching blank point in two steps. The parent DetectorData's index selects an
        /// entry in the application's blank list, and this point's own index selects the point
        /// inside it. The result is cached after the first lookup.
        /// </summary>
        public DetectorPoint DetectorPoint_Intensity_Blank
        {
            get
            {
                if (detectorPoint_Intensity_Blank == null)
                {
                    MainForm mainForm = (MainForm)Get_ParentObject("MainForm");
                    DetectorData detectorData = (DetectorData)Get_ParentObject("DetectorData");
                    detectorPoint_Intensity_Blank = mainForm.application.curDetectorDataList_Intensity_Blank[detectorData.IndexInList].detectorPointList[IndexInList];
                }
                return detectorPoint_Intensity_Blank;
            }
        }

        public DetectorPoint DetectorPoint_Intensity_Sample
        {
            get
            {
                if (detectorPoint_Intensity_Sample == null)
                {
                    MainForm mainForm = (MainForm)Get_ParentObject("MainForm");
                    DetectorData detectorData = (DetectorData)Get_ParentObject("DetectorData");
                    detectorPoint_Intensity_Sample = mainForm.application.curDetectorDataList_Intensity_Sample[detectorData.IndexInList].detectorPointList[IndexInList];                   
                }
                return detectorPoint_Intensity_Sample;
            }
        }

        /// <summary>
        /// Percent transmission, sample over blank times 100; for example, sample 40 and blank 80
        /// give 50. The result is stored in `response`.
        /// </summary>
        public float Transmition
        {
            get {
                if (response == -1)                
                    response = DetectorPoint_Intensity_Sample.response / DetectorPoint_Intensity_Blank.response * 100 ;
                return response;
            }
        }

        /// <summary>
        /// Base-10 absorbance, log10(blank/sample); for example, blank 100 and sample 10 give 1.
        /// This property shares the `response` cache with `Transmition`, so whichever runs first
        /// fixes the value both return.
        /// </summary>
        public float Absorption
        {

            get
            {
                if (response == -1)
                    response =
                       (float)Math.Log10(DetectorPoint_Intensity_Blank.response / DetectorPoint_Intensity_Sample.response);
                return response;
            }
        }
        public DetectorPoint detectorPoint_Intensity_Blank = null;
        public DetectorPoint detectorPoint_Intensity_Sample = null;

        /// <summary>
        /// Linear search through `ownerList`, returning -1 if the point is absent. It needs
        /// `ownerList` to be set, otherwise it throws.
        /// </summary>
        public int IndexInList
        {
            get { return ownerList.IndexOf(this); }
        }

        public int IndexInList_1_Based
        {
            get { return ownerList.IndexOf(this) + 1; }
        }

    }


}
