/* Stand-in for mp9403.dll, the driver of the MP9403 spectrometer: a plain stand-in for the device.
 * A device sits at interface position N (0-7) only when the environment variable MP9403_FRAME_N names
 * a readable frame file: raw ADC integers separated by white space, one per pixel, 1024 for a frame
 * (lines starting with # are skipped; missing values read as 0). The file is read at each exposure.
 * An exposure lasts shutter/454.58 ms: MP9403_Poll answers 1 until then and 0 once the frame is
 * ready; an unreadable frame file leaves it busy, as a device that stopped answering.
 * The 2048-byte EEPROM (erased to 0xFF) persists in mp9403_N.eeprom in the frame file's folder.
 */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <time.h>

#define DEVICES 8
#define MAX_PIXELS 8192
#define EEPROM_SIZE 2048
#define PATH_SIZE 4096

typedef struct
{
	int open;
	char framePath[PATH_SIZE];
	char eepromPath[PATH_SIZE];
	unsigned char eeprom[EEPROM_SIZE];
	int frame[MAX_PIXELS];
	int frameCount;
	double exposureEnd;
	int ccdGain;
	int power;
	int dOut;
} MP9403_Device;

static MP9403_Device devices[DEVICES];

static double Now_ms(void)
{
	struct timespec ts;
	clock_gettime(CLOCK_MONOTONIC, &ts);
	return ts.tv_sec * 1000.0 + ts.tv_nsec / 1e6;
}

static MP9403_Device *Get_Device(int hDevice)
{
	if (hDevice < 1 || hDevice > DEVICES || !devices[hDevice - 1].open) return NULL;
	return &devices[hDevice - 1];
}

/* Reads the integers of a frame file; returns their count, or -1 when the file can't be read. */
static int Read_Frame(const char *path, int *values, int max)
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
			values[count++] = (int)v;
			p = end;
		}
	}
	fclose(f);
	return count;
}

static int Save_EEPROM(MP9403_Device *d)
{
	FILE *f = fopen(d->eepromPath, "wb");
	if (f == NULL) return -1;
	size_t written = fwrite(d->eeprom, 1, EEPROM_SIZE, f);
	fclose(f);
	return written == EEPROM_SIZE ? 0 : -1;
}

int MP9403_OpenDevice(int deviceNum)
{
	char name[32];
	const char *path;
	FILE *f;
	if (deviceNum < 0 || deviceNum >= DEVICES) return -1;
	sprintf(name, "MP9403_FRAME_%d", deviceNum);
	path = getenv(name);
	if (path == NULL || *path == '\0' || strlen(path) >= PATH_SIZE - 32) return -1;
	f = fopen(path, "r");
	if (f == NULL) return -1;
	fclose(f);

	MP9403_Device *d = &devices[deviceNum];
	memset(d, 0, sizeof *d);
	strcpy(d->framePath, path);
	const char *slash = strrchr(path, '/');
	int dirLength = slash == NULL ? 0 : (int)(slash - path) + 1;
	sprintf(d->eepromPath, "%.*smp9403_%d.eeprom", dirLength, path, deviceNum);
	memset(d->eeprom, 0xFF, EEPROM_SIZE);
	f = fopen(d->eepromPath, "rb");
	if (f != NULL)
	{
		if (fread(d->eeprom, 1, EEPROM_SIZE, f) == 0) memset(d->eeprom, 0xFF, EEPROM_SIZE);
		fclose(f);
	}
	d->open = 1;
	return deviceNum + 1;
}

int MP9403_CloseDevice(int hDevice)
{
	MP9403_Device *d = Get_Device(hDevice);
	if (d == NULL) return -1;
	d->open = 0;
	return 0;
}

int MP9403_Power(int hDevice, int ccd_gain, int psw)
{
	MP9403_Device *d = Get_Device(hDevice);
	if (d == NULL) return -1;
	d->ccdGain = ccd_gain;
	d->power = psw;
	return 0;
}

/* Starts an exposure of tdata shutter units (454.58 a millisecond). */
int MP9403_AD(int hDevice, int tdata)
{
	MP9403_Device *d = Get_Device(hDevice);
	if (d == NULL) return -1;
	d->frameCount = Read_Frame(d->framePath, d->frame, MAX_PIXELS);
	d->exposureEnd = Now_ms() + (tdata > 0 ? tdata / 454.58 : 0);
	return 0;
}

/* 1 while the exposure runs, 0 when its frame can be read. */
int MP9403_Poll(int hDevice)
{
	MP9403_Device *d = Get_Device(hDevice);
	if (d == NULL) return -1;
	if (d->frameCount < 0) return 1;
	return Now_ms() < d->exposureEnd ? 1 : 0;
}

int MP9403_Read(int hDevice, int *addata, int rlen)
{
	MP9403_Device *d = Get_Device(hDevice);
	if (d == NULL || addata == NULL || rlen < 0) return -1;
	for (int i = 0; i < rlen; i++) addata[i] = i < d->frameCount ? d->frame[i] : 0;
	return 0;
}

int MP9403_DO(int hDevice, int dodata)
{
	MP9403_Device *d = Get_Device(hDevice);
	if (d == NULL) return -1;
	d->dOut = dodata;
	return 0;
}

int MP9403_EEPROM_Write(int hDevice, int address, int length, const unsigned char *bytes)
{
	MP9403_Device *d = Get_Device(hDevice);
	if (d == NULL || bytes == NULL || address < 0 || length < 0 || address + length > EEPROM_SIZE) return -1;
	memcpy(d->eeprom + address, bytes, length);
	return Save_EEPROM(d);
}

int MP9403_EEPROM_Read(int hDevice, int address, int length, unsigned char *bytes)
{
	MP9403_Device *d = Get_Device(hDevice);
	if (d == NULL || bytes == NULL || address < 0 || length < 0 || address + length > EEPROM_SIZE) return -1;
	memcpy(bytes, d->eeprom + address, length);
	return 0;
}
