/*
 * Stand-in for the four calls of Windows' setupapi.dll that FindComPort makes, built as
 * libsetupapi.so beside the settings program. It lists as ports the headset stand-ins that are
 * running: each registers itself as a file named after its port (COMn), holding its process id, in
 * the folder named by the environment variable HMDVS1W_PORTS. Every such port is described
 * "HMD-VS1W Virtual ComPort" and named "HMD-VS1W Virtual ComPort (COMn)".
 */
#include <dirent.h>
#include <errno.h>
#include <signal.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

#define ERROR_INSUFFICIENT_BUFFER 122
#define ERROR_NO_MORE_ITEMS 259
#define ERROR_NOT_FOUND 1168
#define DEVPROP_TYPE_STRING 18
#define MAX_PORTS 32

typedef struct { uint32_t data1; uint16_t data2, data3; uint8_t data4[8]; } guid_t;
typedef struct { guid_t fmtid; uint32_t pid; } devpropkey_t;
typedef struct { uint32_t size; guid_t class_guid; uint32_t dev_inst; void *reserved; } devinfo_data_t;
typedef struct { int count; char ports[MAX_PORTS][16]; } devinfo_set_t;

static const devpropkey_t name_key = { { 0xb725f130, 0x47ef, 0x101a, { 0xa5, 0xf1, 0x02, 0x60, 0x8c, 0x9e, 0xeb, 0xac } }, 10 };
static const devpropkey_t bus_desc_key = { { 0x540b947e, 0x8b40, 0x45bc, { 0xa8, 0xa2, 0x6a, 0x0b, 0x89, 0x4c, 0xbd, 0xa2 } }, 4 };

static int port_running(const char *dir, const char *port)
{
    char path[4096];
    snprintf(path, sizeof path, "%s/%s", dir, port);
    FILE *file = fopen(path, "r");
    long pid = 0;
    if (file == NULL) return 0;
    int read = fscanf(file, "%ld", &pid);
    fclose(file);
    return read == 1 && pid > 0 && (kill((pid_t)pid, 0) == 0 || errno == EPERM);
}

static int compare_ports(const void *a, const void *b)
{
    return strcmp((const char *)a, (const char *)b);
}

void *SetupDiGetClassDevs(const guid_t *class_guid, const uint16_t *enumerator, void *hwnd_parent, uint32_t flags)
{
    devinfo_set_t *set = calloc(1, sizeof *set);
    const char *dir = getenv("HMDVS1W_PORTS");
    DIR *folder = dir != NULL ? opendir(dir) : NULL;
    struct dirent *entry;
    while (folder != NULL && (entry = readdir(folder)) != NULL && set->count < MAX_PORTS) {
        if (strncmp(entry->d_name, "COM", 3) == 0 && strlen(entry->d_name) < 16 && port_running(dir, entry->d_name))
            strcpy(set->ports[set->count++], entry->d_name);
    }
    if (folder != NULL) closedir(folder);
    qsort(set->ports, set->count, sizeof set->ports[0], compare_ports);
    return set;
}

int SetupDiEnumDeviceInfo(devinfo_set_t *set, uint32_t index, devinfo_data_t *data)
{
    if (index >= (uint32_t)set->count) {
        errno = ERROR_NO_MORE_ITEMS;
        return 0;
    }
    data->dev_inst = index;
    return 1;
}

int SetupDiGetDeviceProperty(devinfo_set_t *set, devinfo_data_t *data, const devpropkey_t *key, uint32_t *type,
                             uint8_t *buffer, uint32_t buffer_size, uint32_t *required_size, uint32_t flags)
{
    char text[64];
    if (memcmp(key, &bus_desc_key, sizeof *key) == 0)
        snprintf(text, sizeof text, "HMD-VS1W Virtual ComPort");
    else if (memcmp(key, &name_key, sizeof *key) == 0)
        snprintf(text, sizeof text, "HMD-VS1W Virtual ComPort (%s)", set->ports[data->dev_inst]);
    else {
        errno = ERROR_NOT_FOUND;
        return 0;
    }
    uint32_t size = (uint32_t)(strlen(text) + 1) * 2;
    *type = DEVPROP_TYPE_STRING;
    *required_size = size;
    if (buffer == NULL || buffer_size < size) {
        errno = ERROR_INSUFFICIENT_BUFFER;
        return 0;
    }
    for (uint32_t i = 0; i < size / 2; i++) {
        buffer[2 * i] = (uint8_t)text[i];
        buffer[2 * i + 1] = 0;
    }
    return 1;
}

int SetupDiDestroyDeviceInfoList(devinfo_set_t *set)
{
    free(set);
    return 1;
}
