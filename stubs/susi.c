/* Stand-in for Susi.dll, the board-support library of the instrument's PC board (GPIO pins,
 * buzzer on pin 13, backlight pins, temperatures, BIOS text). Built as libsusi.so and mapped to
 * "Susi.dll" by BradaTia.dll.config. A pin reads back what was last written to it. */
#include <string.h>
#include <stdint.h>

static uint32_t levels = 0xFFFFFFFFu; /* every pin high at start (buzzer off) */
static uint32_t directions = 0;        /* 1 = output */
static int initialized;

int SusiDllGetLastError(void) { return 0; }
void SusiDllGetVersion(uint32_t *major, uint32_t *minor) { *major = 3; *minor = 0; }
int SusiDllInit(void) { initialized = 1; return 1; }
int SusiDllUnInit(void) { initialized = 0; return 1; }
int SusiIOAvailable(void) { return initialized; }
int SusiIOCountEx(uint32_t *in, uint32_t *out) { *in = 32; *out = 32; return 1; }
int SusiIOQueryMask(uint32_t flag, uint32_t *mask) { *mask = flag ? directions : ~directions; return 1; }

int SusiIOReadEx(uint8_t pin, int32_t *status)
{
	if (pin >= 32) return 0;
	*status = (levels >> pin) & 1;
	return 1;
}

int SusiIOReadMultiEx(uint32_t mask, uint32_t *status) { *status = levels & mask; return 1; }

int SusiIOSetDirection(uint8_t pin, uint8_t io, uint32_t *dirMask)
{
	if (pin >= 32) return 0;
	if (io) directions &= ~(1u << pin); else directions |= 1u << pin;
	*dirMask = directions;
	return 1;
}

int SusiIOSetDirectionMulti(uint32_t mask, uint32_t *dirMask) { directions = mask; *dirMask = directions; return 1; }

int SusiIOWriteEx(uint8_t pin, int32_t status)
{
	if (pin >= 32) return 0;
	if (status) levels |= 1u << pin; else levels &= ~(1u << pin);
	return 1;
}

int SusiIOWriteMultiEx(uint32_t mask, uint32_t status) { levels = (levels & ~mask) | (status & mask); return 1; }

static int wide(uint16_t *dst, uint8_t size, const char *text)
{
	uint8_t i;
	for (i = 0; i + 1 < size && text[i]; i++) dst[i] = (uint8_t)text[i];
	if (size) dst[i] = 0;
	return i;
}

int SusiGetPlatformName(uint16_t *name, uint8_t size) { return wide(name, size, "Stand-in board"); }
int SusiGetBIOSVersion(uint16_t *version, uint8_t size) { return wide(version, size, "STANDIN 1.0"); }

int SusiHWMGetTemperature(int32_t type, float *value, int32_t *support)
{
	if (support) *support = 3; /* CPU (1) and system (2) sensors */
	*value = type == 1 ? 45.0f : 35.0f;
	return 1;
}

int SusiCoreRegistrySave(void) { return 1; }
