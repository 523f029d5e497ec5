using System;
using System.IO;
using System.Runtime.Serialization;

namespace GalmeLio
{
	/// <summary>
	/// Peak recognition parameters of one detector. DO_PeakIdentification opens a peak when the
	/// slope (response per second, the time unit being minutes) climbs above BeginSlope and closes
	/// it when the falling slope flattens above EndSlope; UpdateSlopes derives both from the noise
	/// and drift values.
	/// </summary>
	[Serializable]
	public class PRCS : MBRObj
	{
		public enum enum_FitPeakFunction
		{
			GaussAmp,
			Lorentz,
			NotFit
		}

		//serialize
		public float noiseAmplititude = 100;
		public float noiseFrequency = 1;
		public float baseLineDrift = 0;
		public float baseLineLevel = 100;
		public bool smoothEnable = false;
		public int smoothPoints = 5;
		public int searchPeakNumber = 10;
		public enum_FitPeakFunction fitPeakFunction = enum_FitPeakFunction.GaussAmp;
		//serialize

		private float beginSlope;
		private float endSlope;

		public PRCS(object parent) : base(parent)
		{
			UpdateSlopes();
		}

		/// <summary>
		/// The noise rises by at most its amplitude times its frequency (counts per minute) and the
		/// base line drifts by BaseLineDrift counts per minute; both are turned into counts per
		/// second. A slope above drift plus noise begins a peak, one above drift minus noise ends
		/// it.
		/// </summary>
		public void UpdateSlopes()
		{
			float noiseSlope = noiseAmplititude * noiseFrequency / 60f;
			float driftSlope = baseLineDrift / 60f;
			beginSlope = driftSlope + noiseSlope;
			endSlope = driftSlope - noiseSlope;
		}

		/// <summary>
		/// Field order must match DeSerialize.
		/// </summary>
		public override void Serialize(Stream stream, IFormatter formatter)
		{
			formatter.Serialize(stream, noiseAmplititude);
			formatter.Serialize(stream, noiseFrequency);
			formatter.Serialize(stream, baseLineDrift);
			formatter.Serialize(stream, baseLineLevel);
			formatter.Serialize(stream, smoothEnable);
			formatter.Serialize(stream, smoothPoints);
			formatter.Serialize(stream, searchPeakNumber);
			formatter.Serialize(stream, fitPeakFunction);
		}

		public override bool DeSerialize(Stream stream, IFormatter formatter)
		{
			noiseAmplititude = (float)formatter.Deserialize(stream);
			noiseFrequency = (float)formatter.Deserialize(stream);
			baseLineDrift = (float)formatter.Deserialize(stream);
			baseLineLevel = (float)formatter.Deserialize(stream);
			smoothEnable = (bool)formatter.Deserialize(stream);
			smoothPoints = (int)formatter.Deserialize(stream);
			searchPeakNumber = (int)formatter.Deserialize(stream);
			fitPeakFunction = (enum_FitPeakFunction)formatter.Deserialize(stream);
			UpdateSlopes();
			return true;
		}

		public float NoiseAmplititude
		{
			get { return noiseAmplititude; }
			set
			{
				if (NoiseAmplititude == value) return;
				noiseAmplititude = value;
				UpdateSlopes();
			}
		}

		public float NoiseFrequency
		{
			get { return noiseFrequency; }
			set
			{
				if (NoiseFrequency == value) return;
				noiseFrequency = value;
				UpdateSlopes();
			}
		}

		public float BaseLineDrift
		{
			get { return baseLineDrift; }
			set
			{
				if (BaseLineDrift == value) return;
				baseLineDrift = value;
				UpdateSlopes();
			}
		}

		public float BeginSlope
		{
			get { return beginSlope; }
		}

		public float EndSlope
		{
			get { return endSlope; }
		}
	}
}
