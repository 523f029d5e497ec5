/*
 * Holds the settings for one acquisition run: sensitivity, integration time, scans averaged, dark
 * and background correction switches, and boxcar width. Serialize and DeSerialize write and read
 * these as six values in one fixed order. A field added to one method has to be added at the same
 * place in the other, or the casts will misread the stream.
 */
using System;
using System.Runtime.Serialization;
using System.IO;

namespace GalmeLio
{
    /// <summary>
    /// Summary description for AcquisitionParameters.
    /// </summary>
    [Serializable]
    public class AcquisitionParameters : MBRObj
    {

        /// <summary>
        /// These initialisers are the values a new instance uses until DeSerialize overwrites all
        /// six fields.
        /// </summary>
        public int sensitivity = 1;
        public float integrationTime = 50;
        public int scansAveraged = 5;
        public bool correctDarkElectrical = false;
        public bool doInternalBackGroundCorrection = false;
        public int boxcarWidth = 10;
        public AcquisitionParameters(Object parent)  : base(parent)
		{
		}	
		/// <summary>
		/// Each field is written as its own boxed value, so the stream keeps the int, float and
		/// bool types that DeSerialize casts back. For example, integrationTime must be read as
		/// float; unboxing it as int throws InvalidCastException.
		/// </summary>
		public override void Serialize(Stream stream, IFormatter  formatter) 
		{
            formatter.Serialize(stream, sensitivity);
            formatter.Serialize(stream, integrationTime);
            formatter.Serialize(stream, scansAveraged);
            formatter.Serialize(stream, correctDarkElectrical);
            formatter.Serialize(stream, doInternalBackGroundCorrection);
            formatter.Serialize(stream, boxcarWidth);
		}

        public override bool DeSerialize(Stream stream, IFormatter formatter)
        {
            sensitivity = (int)formatter.Deserialize(stream);
            integrationTime = (float)formatter.Deserialize(stream);
            scansAveraged = (int)formatter.Deserialize(stream);
            correctDarkElectrical = (bool)formatter.Deserialize(stream);
            doInternalBackGroundCorrection = (bool)formatter.Deserialize(stream);
            boxcarWidth = (int)formatter.Deserialize(stream);

            // Returns true in every case, so a short or mismatched stream shows up as an exception
            // rather than as false.
            return true;
        }


        /// <summary>
        /// The setters store the value only when it differs and raise no notification.
        /// doInternalBackGroundCorrection has no property and is reached only through its field.
        /// </summary>
        public int Sensitivity
        {
            get
            {
                return sensitivity;
            }
            set
            {
                if (Sensitivity == value)
                    return;

                sensitivity = value;
            }
        }
        public float IntegrationTime
        {
            get
            {
                return integrationTime;
            }
            set
            {
                if (IntegrationTime == value)
                    return;

                integrationTime = value;
            }
        }
        public int ScansAveraged
        {
            get
            {
                return scansAveraged;
            }
            set
            {
                if (ScansAveraged == value)
                    return;

                scansAveraged = value;
            }
        }
        public bool CorrectDarkElectrical
        {
            get
            {
                return correctDarkElectrical;
            }
            set
            {
                if (CorrectDarkElectrical == value)
                    return;

                correctDarkElectrical = value;
            }
        }
        public int BoxcarWidth
        {
            get
            {
                return boxcarWidth;
            }
            set
            {
                if (BoxcarWidth == value)
                    return;

                boxcarWidth = value;
            }
        }
    }
}
