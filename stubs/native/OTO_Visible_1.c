/* Stand-in for OTO_Visible_1.dll, the driver of the OTO_Visible_1 spectrometer: a plain stand-in for the device.
 * A device sits at interface position N (0-7) only when the environment variable OTO_FRAME_N names a
 * readable frame file: floats separated by white space, one per pixel (lines starting with # are
 * skipped; missing values read as 0). Each scan reads the file and lasts the integration time (ms);
 * scans are averaged, the internal background correction subtracts the line through the frame's
 * values at the stored background pixel positions (1-based), then the boxcar smooths.
 * Functions returning a byte answer 0 for success. The device's memory (identity strings, features,
 * five background pixel positions, up to 30 calibration pairs) persists as text in oto_visible_1_N.mem in
 * the frame file's folder; features or positions never stored leave the caller's values as they are.
 */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <time.h>

#define DEVICES 8
#define PATH_SIZE 4096
#define TEXT_SIZE 256
#define BACKGROUND_POSITIONS 5
#define CALIBRATION_PAIRS 30

typedef struct
{
	int open;
	char framePath[PATH_SIZE];
	char memoryPath[PATH_SIZE];
	char nameAndVersion[TEXT_SIZE];
	char id[TEXT_SIZE];
	char firmWareVersion[TEXT_SIZE];
	int featuresStored;
	int features[5];
	int backgroundStored;
	float background[BACKGROUND_POSITIONS];
	int pairCount;
	float pairs[CALIBRATION_PAIRS * 2];
} OTO_Device;

static OTO_Device devices[DEVICES];

static OTO_Device *Get_Device(int hDevice)
{
	if (hDevice < 1 || hDevice > DEVICES || !devices[hDevice - 1].open) return NULL;
	return &devices[hDevice - 1];
}

static const char *Frame_Path(int deviceNum)
{
	char name[32];
	const char *path;
	FILE *f;
	sprintf(name, "OTO_FRAME_%d", deviceNum);
	path = getenv(name);
	if (path == NULL || *path == '\0' || strlen(path) >= PATH_SIZE - 32) return NULL;
	f = fopen(path, "r");
	if (f == NULL) return NULL;
	fclose(f);
	return path;
}

/* Reads up to max floats of a frame file into values, the rest 0; -1 when the file can't be read. */
static int Read_Frame(const char *path, double *values, int max)
{
	char line[65536];
	int count = 0;
	FILE *f = fopen(path, "r");
	if (f == NULL) return -1;
	while (count < max && fgets(line, sizeof line, f) != NULL)
	{
		char *p = line, *end;
		while (*p == ' ' || *p == '\t') p++;
		if (*p == '#') continue;
		for (;;)
		{
			double v = strtod(p, &end);
			if (end == p || count >= max) break;
			values[count++] = v;
			p = end;
		}
	}
	fclose(f);
	for (int i = count; i < max; i++) values[i] = 0;
	return count;
}

static void Copy_Text(char *to, const char *from)
{
	int i = 0;
	for (; from != NULL && from[i] != '\0' && from[i] != '\r' && from[i] != '\n' && i < TEXT_SIZE - 1; i++) to[i] = from[i];
	to[i] = '\0';
}

static void Load_Memory(OTO_Device *d)
{
	char line[4096];
	FILE *f = fopen(d->memoryPath, "r");
	if (f == NULL) return;
	while (fgets(line, sizeof line, f) != NULL)
	{
		char *p;
		if (strncmp(line, "name ", 5) == 0) Copy_Text(d->nameAndVersion, line + 5);
		else if (strncmp(line, "id ", 3) == 0) Copy_Text(d->id, line + 3);
		else if (strncmp(line, "firmware ", 9) == 0) Copy_Text(d->firmWareVersion, line + 9);
		else if (strncmp(line, "features ", 9) == 0)
		{
			int *v = d->features;
			d->featuresStored = sscanf(line + 9, "%d %d %d %d %d", &v[0], &v[1], &v[2], &v[3], &v[4]) == 5;
		}
		else if (strncmp(line, "background ", 11) == 0)
		{
			p = line + 11;
			for (int i = 0; i < BACKGROUND_POSITIONS; i++) d->background[i] = strtof(p, &p);
			d->backgroundStored = 1;
		}
		else if (strncmp(line, "calibration ", 12) == 0)
		{
			d->pairCount = (int)strtol(line + 12, &p, 10);
			if (d->pairCount < 0 || d->pairCount > CALIBRATION_PAIRS) d->pairCount = 0;
			for (int i = 0; i < d->pairCount * 2; i++) d->pairs[i] = strtof(p, &p);
		}
	}
	fclose(f);
}

static void Save_Memory(OTO_Device *d)
{
	FILE *f = fopen(d->memoryPath, "w");
	if (f == NULL) return;
	fprintf(f, "name %s\nid %s\nfirmware %s\n", d->nameAndVersion, d->id, d->firmWareVersion);
	if (d->featuresStored)
		fprintf(f, "features %d %d %d %d %d\n", d->features[0], d->features[1], d->features[2], d->features[3], d->features[4]);
	if (d->backgroundStored)
	{
		fprintf(f, "background");
		for (int i = 0; i < BACKGROUND_POSITIONS; i++) fprintf(f, " %.9g", d->background[i]);
		fprintf(f, "\n");
	}
	fprintf(f, "calibration %d", d->pairCount);
	for (int i = 0; i < d->pairCount * 2; i++) fprintf(f, " %.9g", d->pairs[i]);
	fprintf(f, "\n");
	fclose(f);
}

unsigned char OTO_Open_Device(int deviceNum, int *hDevice)
{
	const char *path;
	if (deviceNum < 0 || deviceNum >= DEVICES || (path = Frame_Path(deviceNum)) == NULL) return 1;
	OTO_Device *d = &devices[deviceNum];
	memset(d, 0, sizeof *d);
	strcpy(d->framePath, path);
	const char *slash = strrchr(path, '/');
	int dirLength = slash == NULL ? 0 : (int)(slash - path) + 1;
	sprintf(d->memoryPath, "%.*soto_visible_1_%d.mem", dirLength, path, deviceNum);
	Load_Memory(d);
	d->open = 1;
	*hDevice = deviceNum + 1;
	return 0;
}

void OTO_Save_DeviceNameAndVersion(int hDevice, const char *deviceNameAndVersion)
{
	OTO_Device *d = Get_Device(hDevice);
	if (d == NULL) return;
	Copy_Text(d->nameAndVersion, deviceNameAndVersion);
	Save_Memory(d);
}

void OTO_Save_DeviceID(int hDevice, const char *deviceID)
{
	OTO_Device *d = Get_Device(hDevice);
	if (d == NULL) return;
	Copy_Text(d->id, deviceID);
	Save_Memory(d);
}

void OTO_Save_DeviceFirmWareVersion(int hDevice, const char *deviceFirmWareVersion)
{
	OTO_Device *d = Get_Device(hDevice);
	if (d == NULL) return;
	Copy_Text(d->firmWareVersion, deviceFirmWareVersion);
	Save_Memory(d);
}

/* The caller's buffers hold 256 characters each. */
void OTO_Read_DeviceInformations(int hDevice, char *deviceNameAndVersion, char *deviceID, char *deviceFirmWareVersion)
{
	OTO_Device *d = Get_Device(hDevice);
	if (d == NULL) return;
	Copy_Text(deviceNameAndVersion, d->nameAndVersion);
	Copy_Text(deviceID, d->id);
	Copy_Text(deviceFirmWareVersion, d->firmWareVersion);
}

void OTO_Save_DeviceFeatures(int hDevice, int pixelForOneFrame, int pixelStart, int pixelEnd, int waveLengthStart, int waveLengthEnd)
{
	OTO_Device *d = Get_Device(hDevice);
	if (d == NULL) return;
	d->features[0] = pixelForOneFrame;
	d->features[1] = pixelStart;
	d->features[2] = pixelEnd;
	d->features[3] = waveLengthStart;
	d->features[4] = waveLengthEnd;
	d->featuresStored = 1;
	Save_Memory(d);
}

void OTO_Read_DeviceFeatures(int hDevice, int *pixelForOneFrame, int *pixelStart, int *pixelEnd, int *waveLengthStart, int *waveLengthEnd)
{
	OTO_Device *d = Get_Device(hDevice);
	if (d == NULL || !d->featuresStored) return;
	*pixelForOneFrame = d->features[0];
	*pixelStart = d->features[1];
	*pixelEnd = d->features[2];
	*waveLengthStart = d->features[3];
	*waveLengthEnd = d->features[4];
}

/* The memory holds five positions, and the caller's array must hold them too; positions never stored leave it as it is. */
void OTO_Save_BackGround_CalibrationPixelPositions_To_Device(int hDevice, const float *data)
{
	OTO_Device *d = Get_Device(hDevice);
	if (d == NULL || data == NULL) return;
	memcpy(d->background, data, sizeof d->background);
	d->backgroundStored = 1;
	Save_Memory(d);
}

void OTO_Read_BackGround_CalibrationPixelPositions_From_Device(int hDevice, float *data)
{
	OTO_Device *d = Get_Device(hDevice);
	if (d == NULL || data == NULL || !d->backgroundStored) return;
	memcpy(data, d->background, sizeof d->background);
}

/* data holds the pairs as pixel, wavelength, pixel, wavelength...; the memory keeps the first 30. */
void OTO_Save_WL_CalibrationData_To_Device(int hDevice, int dataPairCount, const float *data)
{
	OTO_Device *d = Get_Device(hDevice);
	if (d == NULL || data == NULL || dataPairCount < 0) return;
	d->pairCount = dataPairCount > CALIBRATION_PAIRS ? CALIBRATION_PAIRS : dataPairCount;
	memcpy(d->pairs, data, d->pairCount * 2 * sizeof(float));
	Save_Memory(d);
}

int OTO_Read_WL_CalibrationDataPairCount_From_Device(int hDevice)
{
	OTO_Device *d = Get_Device(hDevice);
	return d == NULL ? 0 : d->pairCount;
}

void OTO_Read_WL_CalibrationData_From_Device_DotNet(int hDevice, int dataPairCount_toRead, float *data)
{
	OTO_Device *d = Get_Device(hDevice);
	if (d == NULL || data == NULL || dataPairCount_toRead < 0) return;
	int count = dataPairCount_toRead < d->pairCount ? dataPairCount_toRead : d->pairCount;
	memcpy(data, d->pairs, count * 2 * sizeof(float));
}

/* Subtracts the line through the frame's values at the stored background positions. */
static void Subtract_BackGround(OTO_Device *d, double *frame, int n)
{
	int positions[BACKGROUND_POSITIONS], count = 0;
	for (int i = 0; i < BACKGROUND_POSITIONS; i++)
	{
		int p = (int)(d->background[i] + 0.5f) - 1;
		if (d->background[i] <= 0) continue;
		if (p < 0) p = 0;
		if (p >= n) p = n - 1;
		int j = count++;
		for (; j > 0 && positions[j - 1] > p; j--) positions[j] = positions[j - 1];
		positions[j] = p;
	}
	if (count == 0 || n <= 0) return;
	double levels[BACKGROUND_POSITIONS];
	for (int k = 0; k < count; k++) levels[k] = frame[positions[k]];
	int k = 0;
	for (int i = 0; i < n; i++)
	{
		while (k < count - 1 && positions[k + 1] <= i) k++;
		double level;
		if (i <= positions[0]) level = levels[0];
		else if (k >= count - 1) level = levels[count - 1];
		else level = levels[k] + (levels[k + 1] - levels[k]) * (i - positions[k]) / (double)(positions[k + 1] - positions[k]);
		frame[i] -= level;
	}
}

unsigned char OTO_GetSpectrumFrame_Averaged(int hDevice, float integrationTime, int doInternalBackGroundCorrection, int pixelForOneFrame, float *spectrumFrame, unsigned char scansAveraged, unsigned char boxcarWidth)
{
	OTO_Device *d = Get_Device(hDevice);
	if (d == NULL || spectrumFrame == NULL || pixelForOneFrame <= 0) return 1;
	int scans = scansAveraged > 0 ? scansAveraged : 1;
	int n = pixelForOneFrame;
	double *sum = calloc(n, sizeof(double));
	double *frame = malloc(n * sizeof(double));
	if (sum == NULL || frame == NULL)
	{
		free(sum);
		free(frame);
		return 1;
	}
	unsigned char ret = 0;
	for (int s = 0; s < scans; s++)
	{
		if (integrationTime > 0)
		{
			long us = (long)(integrationTime * 1000);
			struct timespec ts = { us / 1000000, us % 1000000 * 1000 };
			nanosleep(&ts, NULL);
		}
		if (Read_Frame(d->framePath, frame, n) < 0)
		{
			ret = 1;
			break;
		}
		for (int i = 0; i < n; i++) sum[i] += frame[i];
	}
	if (ret == 0)
	{
		for (int i = 0; i < n; i++) frame[i] = sum[i] / scans;
		if (doInternalBackGroundCorrection) Subtract_BackGround(d, frame, n);
		int half = boxcarWidth / 2;
		if (n <= 2 * half) half = 0;
		for (int i = half; i < n - half; i++)
		{
			double s = 0;
			for (int j = i - half; j <= i + half; j++) s += frame[j];
			spectrumFrame[i] = (float)(s / (2 * half + 1));
		}
		for (int i = 0; i < half; i++) spectrumFrame[i] = spectrumFrame[half];
		for (int i = n - half; i < n; i++) spectrumFrame[i] = spectrumFrame[n - half - 1];
	}
	free(sum);
	free(frame);
	return ret;
}

unsigned char OTO_Close_Device(int hDevice)
{
	OTO_Device *d = Get_Device(hDevice);
	if (d == NULL) return 1;
	d->open = 0;
	return 0;
}
