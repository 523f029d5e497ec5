/* Stand-in for SDUSB.dll, the driver of the SDUSB spectrometer (SMUSBSpecrometer): a plain stand-in for the device.
 * A meter sits at interface position N (0-7) only when the environment variable SDUSB_FRAME_N names a
 * readable frame file: one line a pixel, "wavelength counts" (nm, then counts; up to 2048 lines; lines
 * starting with # are skipped). Login answers 0 when the meter is there and 3 when not; the calls that
 * follow work with the last meter logged in. TrsPWDLL gives the file's wavelength table; SDUSBTrigger
 * reads the file again, lasts the integration time (ms), gives the counts, the peak's pixel (pLS) and
 * counts (pPeak), and answers 0; a failed read answers 3.
 * The colour functions compute from the last frame, with the CIE 1931 2 degree tables read from
 * CIE/CIE1931Observer_X2.txt, _Y2.txt, _Z2.txt in the current folder ("wavelength value" lines):
 * CIE1931xy; TC (CCT by McCamy's formula); LpLdLL (peak from 380 to 780 nm, peak above 780 nm, dominant
 * wavelength and the visible peak's half width); Purity (excitation purity, %); LC (centroid wavelength: mode 1 weighted by the photopic curve, mode 2 of
 * the counts themselves); Lx (683 x sum of y-bar x counts x step, the counts taken as W/m2/nm).
 * Dominant wavelength and purity are taken from the equal-energy white point (1/3, 1/3); for purples the
 * complementary wavelength is given, negative. CRI is not computed (it needs the test colour samples'
 * reflectances, which are not here): it gives 0. A colour function with no frame or no tables answers 1.
 */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <time.h>

#define DEVICES 8
#define MAX_PIXELS 2048
#define PATH_SIZE 4096
#define CIE_ROWS 512

static int current = -1;
static char framePath[PATH_SIZE];
static double waveLengths[MAX_PIXELS];
static double counts[MAX_PIXELS];
static int pixelCount = 0;
static int autoITLimit = 0, autoITBottom = 0, autoITTop = 0;
static int lastIT = 0, lastPeak = 0;

static int cieRows = -1;
static double cieWaveLengths[CIE_ROWS], cieX[CIE_ROWS], cieY[CIE_ROWS], cieZ[CIE_ROWS];

/* Reads "wavelength value" lines; returns the count of lines read, or -1 when the file can't be read. */
static int Read_Pairs(const char *path, double *first, double *second, int max)
{
	char line[1024];
	int count = 0;
	FILE *f = fopen(path, "r");
	if (f == NULL) return -1;
	while (count < max && fgets(line, sizeof line, f) != NULL)
	{
		char *p, *end;
		if (line[strspn(line, " \t")] == '#') continue;
		first[count] = strtod(line, &p);
		if (p == line) continue;
		second[count] = strtod(p, &end);
		if (end == p) continue;
		count++;
	}
	fclose(f);
	return count;
}

static int Load_Tables(void)
{
	double w[CIE_ROWS];
	if (cieRows >= 0) return cieRows;
	int n = Read_Pairs("CIE/CIE1931Observer_X2.txt", cieWaveLengths, cieX, CIE_ROWS);
	if (n != Read_Pairs("CIE/CIE1931Observer_Y2.txt", w, cieY, CIE_ROWS) || n != Read_Pairs("CIE/CIE1931Observer_Z2.txt", w, cieZ, CIE_ROWS) || n < 2)
		return 0;
	cieRows = n;
	return cieRows;
}

/* The counts at a wavelength, interpolated along the frame; 0 outside it. */
static double Counts_At(double waveLength)
{
	for (int i = 0; i + 1 < pixelCount; i++)
	{
		double w0 = waveLengths[i], w1 = waveLengths[i + 1];
		if (waveLength >= w0 && waveLength <= w1)
			return w1 == w0 ? counts[i] : counts[i] + (counts[i + 1] - counts[i]) * (waveLength - w0) / (w1 - w0);
	}
	return 0;
}

static int Tristimulus(double *X, double *Y, double *Z)
{
	if (pixelCount < 2 || Load_Tables() < 2) return 0;
	*X = *Y = *Z = 0;
	for (int i = 0; i < cieRows; i++)
	{
		double s = Counts_At(cieWaveLengths[i]);
		*X += cieX[i] * s;
		*Y += cieY[i] * s;
		*Z += cieZ[i] * s;
	}
	return *X + *Y + *Z > 0;
}

int Login(const unsigned short *pSerialNumber, int nDeviceNumber)
{
	char name[32];
	const char *path;
	FILE *f;
	if (nDeviceNumber < 0 || nDeviceNumber >= DEVICES) return 3;
	sprintf(name, "SDUSB_FRAME_%d", nDeviceNumber);
	path = getenv(name);
	if (path == NULL || *path == '\0' || strlen(path) >= PATH_SIZE) return 3;
	f = fopen(path, "r");
	if (f == NULL) return 3;
	fclose(f);
	strcpy(framePath, path);
	current = nDeviceNumber;
	pixelCount = 0;
	return 0;
}

/* The integrating sphere (fixture) is part of every meter here. */
int LoginFixtrue(const unsigned short *pSerialNumber)
{
	return current < 0 ? 3 : 0;
}

int SetAutoITWorkSpace(int nButton, int nTop)
{
	autoITBottom = nButton;
	autoITTop = nTop;
	return 0;
}

int SetAutoITLimit(int nIT)
{
	autoITLimit = nIT;
	return 0;
}

int TrsPWDLL(double *pData, int *pRealDataSize, double *pMinWave, double *pMaxWave)
{
	double w[MAX_PIXELS], c[MAX_PIXELS];
	if (current < 0) return 3;
	int n = Read_Pairs(framePath, w, c, MAX_PIXELS);
	if (n <= 0) return 3;
	double min = w[0], max = w[0];
	for (int i = 0; i < n; i++)
	{
		pData[i] = w[i];
		if (w[i] < min) min = w[i];
		if (w[i] > max) max = w[i];
	}
	*pRealDataSize = n;
	*pMinWave = min;
	*pMaxWave = max;
	return 0;
}

int SDUSBTrigger(int nIT, double *pData, int *pLS, int *pPeak)
{
	if (current < 0) return 3;
	if (nIT > 0)
	{
		struct timespec ts = { nIT / 1000, nIT % 1000 * 1000000L };
		nanosleep(&ts, NULL);
	}
	int n = Read_Pairs(framePath, waveLengths, counts, MAX_PIXELS);
	if (n <= 0)
	{
		pixelCount = 0;
		return 3;
	}
	pixelCount = n;
	int peak = 0;
	for (int i = 0; i < n; i++)
	{
		pData[i] = counts[i];
		if (counts[i] > counts[peak]) peak = i;
	}
	lastIT = nIT;
	lastPeak = (int)counts[peak];
	*pLS = peak;
	*pPeak = lastPeak;
	return 0;
}

int CIE1931xy(double *px, double *py)
{
	double X, Y, Z;
	if (!Tristimulus(&X, &Y, &Z)) return 1;
	*px = X / (X + Y + Z);
	*py = Y / (X + Y + Z);
	return 0;
}

int TC(double *pCCT)
{
	double x, y;
	if (CIE1931xy(&x, &y) != 0 || y == 0.1858) return 1;
	double n = (x - 0.3320) / (0.1858 - y);
	*pCCT = 449 * n * n * n + 3525 * n * n + 6823.3 * n + 5520.33;
	return 0;
}

/* The ray from the white point through the colour meets the spectral locus (the tables' chromaticities
 * in wavelength order) at the dominant wavelength; when it meets the purple line joining the locus's ends,
 * the opposite ray gives the complementary wavelength, returned negative. Purity is the distance from the
 * white point to the colour over that to the locus (or purple line), in %. */
static int Dominant(double *pLd, double *pPurity)
{
	double X, Y, Z, lx[CIE_ROWS], ly[CIE_ROWS];
	const double w = 1.0 / 3;
	*pLd = 0;
	*pPurity = 0;
	if (!Tristimulus(&X, &Y, &Z)) return 0;
	double dx = X / (X + Y + Z) - w, dy = Y / (X + Y + Z) - w;
	if (dx == 0 && dy == 0) return 1;
	for (int i = 0; i < cieRows; i++)
	{
		double sum = cieX[i] + cieY[i] + cieZ[i];
		lx[i] = sum > 0 ? cieX[i] / sum : w;
		ly[i] = sum > 0 ? cieY[i] / sum : w;
	}
	for (int pass = 0; pass < 2; pass++)
	{
		double sign = pass == 0 ? 1 : -1;
		for (int i = 0; i < cieRows; i++)
		{
			/* segment i -> i + 1 of the locus; the last one is the purple line back to the first point */
			int j = i + 1 < cieRows ? i + 1 : 0;
			double ex = lx[j] - lx[i], ey = ly[j] - ly[i], rx = lx[i] - w, ry = ly[i] - w;
			double denom = sign * (dy * ex - dx * ey);
			if (denom == 0) continue;
			double t = (ry * ex - rx * ey) / denom;
			double s = sign * (dx * ry - dy * rx) / denom;
			if (t <= 0 || s < 0 || s > 1) continue;
			if (pass == 0) *pPurity = 100 / t;
			if (j == 0) continue;
			*pLd = sign * (cieWaveLengths[i] + s * (cieWaveLengths[j] - cieWaveLengths[i]));
			return 1;
		}
	}
	return 1;
}

/* Visible peak (380-780 nm), infrared peak (above 780 nm), dominant wavelength and the visible peak's half width. */
int LpLdLL(double *pLpV, double *pLpIR, double *pLd, double *pLL)
{
	int peak = -1, peakIR = -1;
	double purity;
	if (pixelCount < 2) return 1;
	for (int i = 0; i < pixelCount; i++)
	{
		if (waveLengths[i] >= 380 && waveLengths[i] <= 780 && (peak < 0 || counts[i] > counts[peak])) peak = i;
		if (waveLengths[i] > 780 && (peakIR < 0 || counts[i] > counts[peakIR])) peakIR = i;
	}
	*pLpV = peak < 0 ? 0 : waveLengths[peak];
	*pLpIR = peakIR < 0 ? 0 : waveLengths[peakIR];
	Dominant(pLd, &purity);
	*pLL = 0;
	if (peak < 0) return 0;
	double half = counts[peak] / 2;
	int l = peak, r = peak;
	while (l > 0 && counts[l - 1] >= half) l--;
	while (r < pixelCount - 1 && counts[r + 1] >= half) r++;
	double left = waveLengths[l], right = waveLengths[r];
	if (l > 0 && counts[l] != counts[l - 1])
		left = waveLengths[l - 1] + (waveLengths[l] - waveLengths[l - 1]) * (half - counts[l - 1]) / (counts[l] - counts[l - 1]);
	if (r < pixelCount - 1 && counts[r] != counts[r + 1])
		right = waveLengths[r + 1] + (waveLengths[r] - waveLengths[r + 1]) * (half - counts[r + 1]) / (counts[r] - counts[r + 1]);
	*pLL = right - left;
	return 0;
}

/* Centroid wavelength: nMode 1 weighted by the photopic curve, nMode 2 of the counts. */
int LC(int nMode, double *pLC)
{
	double sum = 0, weighted = 0;
	if (nMode == 1)
	{
		if (pixelCount < 2 || Load_Tables() < 2) return 1;
		for (int i = 0; i < cieRows; i++)
		{
			double s = cieY[i] * Counts_At(cieWaveLengths[i]);
			sum += s;
			weighted += s * cieWaveLengths[i];
		}
	}
	else if (nMode == 2)
	{
		for (int i = 0; i < pixelCount; i++)
		{
			sum += counts[i];
			weighted += counts[i] * waveLengths[i];
		}
	}
	if (sum <= 0) return 1;
	*pLC = weighted / sum;
	return 0;
}

int Purity(double *pPurity)
{
	double ld;
	return Dominant(&ld, pPurity) ? 0 : 1;
}

/* Not computed by this stand-in; the caller's reference covers one value. */
int CRI(double *pRn)
{
	*pRn = 0;
	return 0;
}

int Lx(double *pLx)
{
	double sum = 0;
	if (pixelCount < 2 || Load_Tables() < 2) return 1;
	double step = (cieWaveLengths[cieRows - 1] - cieWaveLengths[0]) / (cieRows - 1);
	for (int i = 0; i < cieRows; i++) sum += cieY[i] * Counts_At(cieWaveLengths[i]);
	*pLx = 683 * sum * step;
	return 0;
}

int GetAutoITInformation(int *pCurrentIT, int *pCurrentPeak)
{
	if (current < 0) return 3;
	*pCurrentIT = lastIT;
	*pCurrentPeak = lastPeak;
	return 0;
}
