/*
 * Stand-in for the waveIn part of Windows' winmm.dll, for NAudio's WaveIn under Mono on Linux.
 * There is no sound card here: the one device "hears" the 16-bit PCM file (WAV, or raw PCM in the
 * format asked for) named by the environment variable WAVEIN_STANDIN_FILE, read when the device is
 * opened, and silence after its end or when no file is named. Each queued buffer is filled at the
 * real pace of the format that waveInOpen asked for and announced to the callback window as
 * MM_WIM_DATA through Mono's Windows Forms (XplatUI.PostMessage), called from this library's own
 * thread after attaching it to the runtime. Only what NAudio's WaveIn calls is here.
 */
#include <pthread.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <time.h>
#include <unistd.h>

/* Mono's embedding API, resolved against the running mono executable. */
extern void *mono_domain_get(void);
extern void *mono_thread_attach(void *domain);
extern void mono_thread_detach(void *thread);
extern void *mono_image_loaded(const char *name);
extern void *mono_class_from_name(void *image, const char *name_space, const char *name);
extern void *mono_class_get_method_from_name(void *klass, const char *name, int param_count);
extern void *mono_runtime_invoke(void *method, void *obj, void **params, void **exc);

#define MMSYSERR_NOERROR 0
#define MMSYSERR_BADDEVICEID 2
#define MMSYSERR_INVALHANDLE 5
#define MMSYSERR_NOMEM 7
#define MMSYSERR_INVALFLAG 10
#define MMSYSERR_INVALPARAM 11
#define WAVERR_BADFORMAT 32
#define WAVERR_STILLPLAYING 33
#define WAVERR_UNPREPARED 34

#define WHDR_DONE 0x01
#define WHDR_PREPARED 0x02
#define WHDR_INQUEUE 0x10

#define WAVE_FORMAT_QUERY 0x0001
#define CALLBACK_TYPEMASK 0x70000
#define CALLBACK_NULL 0x00000
#define CALLBACK_WINDOW 0x10000

#define MM_WIM_OPEN 0x3BE
#define MM_WIM_CLOSE 0x3BF
#define MM_WIM_DATA 0x3C0

#define WAVE_MAPPER ((uintptr_t)-1)
#define MAX_QUEUE 64

typedef struct wavehdr {
    char *lpData;
    uint32_t dwBufferLength;
    uint32_t dwBytesRecorded;
    uintptr_t dwUser;
    uint32_t dwFlags;
    uint32_t dwLoops;
    struct wavehdr *lpNext;
    uintptr_t reserved;
} WAVEHDR;

typedef struct __attribute__((packed)) {
    uint16_t wFormatTag;
    uint16_t nChannels;
    uint32_t nSamplesPerSec;
    uint32_t nAvgBytesPerSec;
    uint16_t nBlockAlign;
    uint16_t wBitsPerSample;
    uint16_t cbSize;
} WAVEFORMATEX;

typedef struct device {
    uint32_t magic;
    WAVEFORMATEX format;
    intptr_t window;
    void *domain; /* the application domain that opened the device and owns the window */
    pthread_mutex_t lock;
    pthread_t thread;
    int running;
    WAVEHDR *queue[MAX_QUEUE];
    int queued;
    /* The source, as 16-bit samples with its own rate and channel count. */
    int16_t *samples;
    size_t frames;
    uint32_t rate;
    uint16_t channels;
    double position; /* in source frames */
} DEVICE;

#define DEVICE_MAGIC 0x57494E4Du

static const char device_name[] = "Stand-in microphone (file)";

/* Posts a message to the callback window through XplatUI.PostMessage, on a thread of the runtime. */
static void post(DEVICE *d, int msg, void *lparam)
{
    static void *method;
    void *exc = NULL;
    intptr_t hwnd = d->window, wparam = (intptr_t)d, lp = (intptr_t)lparam;
    void *args[4] = { &hwnd, &msg, &wparam, &lp };
    if (hwnd == 0)
        return;
    if (method == NULL) {
        void *image = mono_image_loaded("System.Windows.Forms");
        void *klass = image ? mono_class_from_name(image, "System.Windows.Forms", "XplatUI") : NULL;
        method = klass ? mono_class_get_method_from_name(klass, "PostMessage", 4) : NULL;
        if (method == NULL) {
            fprintf(stderr, "winmm stand-in: System.Windows.Forms.XplatUI.PostMessage not found\n");
            return;
        }
    }
    mono_runtime_invoke(method, NULL, args, &exc);
}

static DEVICE *device_of(void *handle)
{
    DEVICE *d = handle;
    return d != NULL && d->magic == DEVICE_MAGIC ? d : NULL;
}

static uint32_t le32(const unsigned char *p) { return p[0] | p[1] << 8 | p[2] << 16 | (uint32_t)p[3] << 24; }

/* Reads the file named by WAVEIN_STANDIN_FILE: a 16-bit PCM WAV, or raw PCM in the asked format. */
static void load_source(DEVICE *d)
{
    const char *path = getenv("WAVEIN_STANDIN_FILE");
    FILE *f;
    long size;
    unsigned char *data;
    d->rate = d->format.nSamplesPerSec;
    d->channels = d->format.nChannels;
    if (path == NULL || *path == '\0' || (f = fopen(path, "rb")) == NULL)
        return;
    fseek(f, 0, SEEK_END);
    size = ftell(f);
    fseek(f, 0, SEEK_SET);
    data = malloc(size > 0 ? size : 1);
    if (data == NULL || fread(data, 1, size, f) != (size_t)size) {
        free(data);
        fclose(f);
        return;
    }
    fclose(f);
    if (size >= 12 && memcmp(data, "RIFF", 4) == 0 && memcmp(data + 8, "WAVE", 4) == 0) {
        long at = 12;
        while (at + 8 <= size) {
            uint32_t len = le32(data + at + 4);
            if (memcmp(data + at, "fmt ", 4) == 0 && len >= 16) {
                d->channels = data[at + 10] | data[at + 11] << 8;
                d->rate = le32(data + at + 12);
                if ((data[at + 22] | data[at + 23] << 8) != 16 || d->channels == 0) {
                    fprintf(stderr, "winmm stand-in: %s is not 16-bit PCM\n", path);
                    break;
                }
            } else if (memcmp(data + at, "data", 4) == 0) {
                if (len > size - at - 8)
                    len = size - at - 8;
                d->frames = len / (2 * d->channels);
                d->samples = malloc(d->frames * 2 * d->channels + 1);
                memcpy(d->samples, data + at + 8, d->frames * 2 * d->channels);
                break;
            }
            at += 8 + len + (len & 1);
        }
    } else {
        d->frames = size / (2 * d->channels);
        d->samples = malloc(d->frames * 2 * d->channels + 1);
        memcpy(d->samples, data, d->frames * 2 * d->channels);
    }
    free(data);
}

/* Fills one buffer with the next frames of the source, converted to the asked rate and channels. */
static void fill(DEVICE *d, WAVEHDR *h)
{
    int16_t *out = (int16_t *)h->lpData;
    uint32_t frames = h->dwBufferLength / d->format.nBlockAlign;
    double step = (double)d->rate / d->format.nSamplesPerSec;
    for (uint32_t i = 0; i < frames; i++, d->position += step) {
        size_t src = (size_t)d->position;
        for (int c = 0; c < d->format.nChannels; c++) {
            int16_t v = 0;
            if (src < d->frames) {
                if (d->channels == d->format.nChannels)
                    v = d->samples[src * d->channels + c];
                else if (d->channels == 1)
                    v = d->samples[src];
                else {
                    int sum = 0;
                    for (int k = 0; k < d->channels; k++)
                        sum += d->samples[src * d->channels + k];
                    v = (int16_t)(sum / d->channels);
                }
            }
            out[i * d->format.nChannels + c] = v;
        }
    }
    h->dwBytesRecorded = frames * d->format.nBlockAlign;
}

static double now(void)
{
    struct timespec ts;
    clock_gettime(CLOCK_MONOTONIC, &ts);
    return ts.tv_sec + ts.tv_nsec / 1e9;
}

/* The recording thread: one queued buffer per buffer length of audio, at the real pace. */
static void *record(void *arg)
{
    DEVICE *d = arg;
    double due = now();
    void *attached = mono_thread_attach(d->domain);
    for (;;) {
        WAVEHDR *h = NULL;
        uint32_t length;
        pthread_mutex_lock(&d->lock);
        if (!d->running) {
            pthread_mutex_unlock(&d->lock);
            break;
        }
        length = d->queued ? d->queue[0]->dwBufferLength : d->format.nAvgBytesPerSec / 10;
        pthread_mutex_unlock(&d->lock);
        due += (double)length / d->format.nAvgBytesPerSec;
        while (now() < due) {
            usleep(2000);
            if (!__atomic_load_n(&d->running, __ATOMIC_SEQ_CST))
                break;
        }
        pthread_mutex_lock(&d->lock);
        if (!d->running) {
            pthread_mutex_unlock(&d->lock);
            break;
        }
        if (d->queued) {
            h = d->queue[0];
            memmove(d->queue, d->queue + 1, --d->queued * sizeof(WAVEHDR *));
            fill(d, h);
            h->dwFlags = (h->dwFlags & ~WHDR_INQUEUE) | WHDR_DONE;
        } else {
            /* No buffer waiting: the audio of this period is lost, as on a real device. */
            d->position += (double)length / d->format.nBlockAlign * d->rate / d->format.nSamplesPerSec;
        }
        pthread_mutex_unlock(&d->lock);
        if (h != NULL)
            post(d, MM_WIM_DATA, h);
    }
    mono_thread_detach(attached);
    return NULL;
}

uint32_t waveInGetNumDevs(void)
{
    return 1;
}

uint32_t waveInGetDevCaps(uintptr_t id, void *caps, uint32_t size)
{
    /* WAVEINCAPS2 with one-byte (Mono's CharSet.Auto) or two-byte characters: 96 or 128 bytes. */
    unsigned char *p = caps;
    int wide = size >= 128, name = wide ? 64 : 32;
    if (id != 0 && id != WAVE_MAPPER)
        return MMSYSERR_BADDEVICEID;
    if (caps == NULL || size < (uint32_t)(8 + name + 8))
        return MMSYSERR_INVALPARAM;
    memset(p, 0, size);
    p[0] = 0xFF;                      /* wMid: no registered maker */
    p[2] = 1;                         /* wPid */
    p[4] = 1;                         /* vDriverVersion 1.0 */
    for (size_t i = 0; i < sizeof device_name - 1; i++)
        p[8 + (wide ? 2 * i : i)] = device_name[i];
    p[8 + name] = 0xAA;               /* dwFormats: the 16-bit formats, 11 to 96 kHz */
    p[8 + name + 1] = 0xAA;
    p[8 + name + 2] = 0x0A;
    p[8 + name + 4] = 2;              /* wChannels */
    return MMSYSERR_NOERROR;
}

uint32_t waveInOpen(void **handle, uintptr_t id, const WAVEFORMATEX *format, intptr_t callback, uintptr_t instance, uint32_t flags)
{
    DEVICE *d;
    (void)instance;
    if (id != 0 && id != WAVE_MAPPER)
        return MMSYSERR_BADDEVICEID;
    if (format == NULL)
        return MMSYSERR_INVALPARAM;
    if (format->wFormatTag != 1 || format->wBitsPerSample != 16 || format->nChannels < 1 || format->nChannels > 2
        || format->nSamplesPerSec < 8000 || format->nSamplesPerSec > 96000
        || format->nBlockAlign != format->nChannels * 2 || format->nAvgBytesPerSec != format->nSamplesPerSec * format->nBlockAlign)
        return WAVERR_BADFORMAT;
    if (flags & WAVE_FORMAT_QUERY)
        return MMSYSERR_NOERROR;
    if ((flags & CALLBACK_TYPEMASK) != CALLBACK_WINDOW && (flags & CALLBACK_TYPEMASK) != CALLBACK_NULL)
        return MMSYSERR_INVALFLAG;
    if (handle == NULL || (d = calloc(1, sizeof *d)) == NULL)
        return handle == NULL ? MMSYSERR_INVALPARAM : MMSYSERR_NOMEM;
    d->magic = DEVICE_MAGIC;
    d->format = *format;
    d->window = (flags & CALLBACK_TYPEMASK) == CALLBACK_WINDOW ? callback : 0;
    d->domain = mono_domain_get();
    pthread_mutex_init(&d->lock, NULL);
    load_source(d);
    *handle = d;
    post(d, MM_WIM_OPEN, NULL);
    return MMSYSERR_NOERROR;
}

uint32_t waveInPrepareHeader(void *handle, WAVEHDR *h, uint32_t size)
{
    if (device_of(handle) == NULL)
        return MMSYSERR_INVALHANDLE;
    if (h == NULL || h->lpData == NULL || size < sizeof(WAVEHDR))
        return MMSYSERR_INVALPARAM;
    h->dwFlags |= WHDR_PREPARED;
    return MMSYSERR_NOERROR;
}

uint32_t waveInUnprepareHeader(void *handle, WAVEHDR *h, uint32_t size)
{
    if (device_of(handle) == NULL)
        return MMSYSERR_INVALHANDLE;
    if (h == NULL || size < sizeof(WAVEHDR))
        return MMSYSERR_INVALPARAM;
    if (h->dwFlags & WHDR_INQUEUE)
        return WAVERR_STILLPLAYING;
    h->dwFlags &= ~WHDR_PREPARED;
    return MMSYSERR_NOERROR;
}

uint32_t waveInAddBuffer(void *handle, WAVEHDR *h, uint32_t size)
{
    DEVICE *d = device_of(handle);
    uint32_t result = MMSYSERR_NOERROR;
    if (d == NULL)
        return MMSYSERR_INVALHANDLE;
    if (h == NULL || size < sizeof(WAVEHDR) || h->dwBufferLength < d->format.nBlockAlign)
        return MMSYSERR_INVALPARAM;
    if (!(h->dwFlags & WHDR_PREPARED))
        return WAVERR_UNPREPARED;
    pthread_mutex_lock(&d->lock);
    if (h->dwFlags & WHDR_INQUEUE)
        result = WAVERR_STILLPLAYING;
    else if (d->queued == MAX_QUEUE)
        result = MMSYSERR_NOMEM;
    else {
        h->dwFlags = (h->dwFlags & ~WHDR_DONE) | WHDR_INQUEUE;
        h->dwBytesRecorded = 0;
        d->queue[d->queued++] = h;
    }
    pthread_mutex_unlock(&d->lock);
    return result;
}

uint32_t waveInStart(void *handle)
{
    DEVICE *d = device_of(handle);
    if (d == NULL)
        return MMSYSERR_INVALHANDLE;
    pthread_mutex_lock(&d->lock);
    if (!d->running) {
        d->running = 1;
        if (pthread_create(&d->thread, NULL, record, d) != 0)
            d->running = 0;
    }
    pthread_mutex_unlock(&d->lock);
    return d->running ? MMSYSERR_NOERROR : MMSYSERR_NOMEM;
}

uint32_t waveInStop(void *handle)
{
    DEVICE *d = device_of(handle);
    int was;
    if (d == NULL)
        return MMSYSERR_INVALHANDLE;
    pthread_mutex_lock(&d->lock);
    was = d->running;
    __atomic_store_n(&d->running, 0, __ATOMIC_SEQ_CST);
    pthread_mutex_unlock(&d->lock);
    if (was)
        pthread_join(d->thread, NULL);
    return MMSYSERR_NOERROR;
}

uint32_t waveInReset(void *handle)
{
    DEVICE *d = device_of(handle);
    uint32_t result = waveInStop(handle);
    if (result != MMSYSERR_NOERROR)
        return result;
    /* Every buffer still queued comes back empty and marked done. */
    pthread_mutex_lock(&d->lock);
    for (int i = 0; i < d->queued; i++) {
        d->queue[i]->dwBytesRecorded = 0;
        d->queue[i]->dwFlags = (d->queue[i]->dwFlags & ~WHDR_INQUEUE) | WHDR_DONE;
    }
    d->queued = 0;
    pthread_mutex_unlock(&d->lock);
    return MMSYSERR_NOERROR;
}

uint32_t waveInClose(void *handle)
{
    DEVICE *d = device_of(handle);
    if (d == NULL)
        return MMSYSERR_INVALHANDLE;
    if (d->queued)
        return WAVERR_STILLPLAYING;
    waveInStop(handle);
    post(d, MM_WIM_CLOSE, NULL);
    d->magic = 0;
    pthread_mutex_destroy(&d->lock);
    free(d->samples);
    free(d);
    return MMSYSERR_NOERROR;
}
