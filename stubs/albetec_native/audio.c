/*
 * audio.c - sources, sinks, sound card, bdsound devices, file readers and writers and streams of
 * the engine stand-in (see stub.h).
 *
 * No sound flows: sources and sinks keep their format and volume factors, peaks are 0. The only
 * sound card is STUB_SOUNDCARD_ID (one input, one output channel; 8000, 16000 or 48000 Hz), the
 * only bdsound ids are STUB_BDSOUND_PLAYBACK_ID and STUB_BDSOUND_RECORD_ID. Readers read the WAV
 * header of their file (or take the format given); writers create their file with a WAV header
 * for the format given (none for file type 1 Raw). Devices, readers and writers end only on
 * Terminate or through albetecStubTestEnd, which posts their ended event.
 */
#include <pthread.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/stat.h>

#include "stub.h"

#define MAX_CHANNELS 64
#define STREAM_DEFAULT_BUFFER 4800 /* frames, when the wrapper leaves the buffer to the engine */

typedef struct stub_port { /* audio source or sink */
	stub_obj obj;
	int64_t samplerate, channels;
	double volume, factors[MAX_CHANNELS];
	int halted;
} stub_port;

typedef struct stub_media { /* sound card device, bdsound device, file reader or file writer */
	stub_obj obj;
	int64_t eventType; /* its ended event: 11, 12, 13 or 14 */
	int ended;
	int64_t error;
	stub_port *source, *sink;
	int64_t fileType, samplerate, channels, encoding, maxDuration;
	int loop, lec, aec, micControl, suspended;
	double lecAttenuation;
} stub_media;

typedef struct stub_stream {
	stub_obj obj;
	stub_port *source, *sink;
	int64_t sourceMask, sinkMask, maxFrames, droppedFrames;
	double volume;
} stub_stream;

static pthread_mutex_t audio_lock = PTHREAD_MUTEX_INITIALIZER;
static stub_media **live; /* live devices, bdsound devices, readers and writers */
static int64_t live_length, live_capacity;
static int64_t live_streams, live_readers, live_writers;

/* ---- sources and sinks ------------------------------------------------------------------- */

static stub_port *port_new(int32_t sort, int64_t samplerate, int64_t channels)
{
	stub_port *p = stub_new(sizeof(stub_port), sort, NULL);
	p->samplerate = samplerate;
	p->channels = channels;
	p->volume = 1.0;
	for (int i = 0; i < MAX_CHANNELS; i++)
		p->factors[i] = 1.0;
	return p;
}

/* Used by call.c for a call's own source and sink. */
void *stub_audio_source_new(int64_t samplerate, int64_t channels)
{
	return port_new(STUB_SORT_AUDIO_SOURCE, samplerate, channels);
}

void *stub_audio_sink_new(int64_t samplerate, int64_t channels)
{
	return port_new(STUB_SORT_AUDIO_SINK, samplerate, channels);
}

#define PORT ((stub_port *)p0)

/* The wrapper passes as many entries as its channel mask has bits: the first count channels. */
static int64_t port_count(int64_t count)
{
	return count < 0 ? 0 : count > MAX_CHANNELS ? MAX_CHANNELS : count;
}

static int64_t port_get_factors(void *p0, double *p1, int64_t p2)
{
	for (int64_t i = 0; i < port_count(p2); i++)
		p1[i] = PORT->factors[i];
	return 0;
}

static int64_t port_set_factors(void *p0, double *p1, int64_t p2)
{
	for (int64_t i = 0; i < port_count(p2); i++)
		PORT->factors[i] = p1[i];
	return 0;
}

static int64_t port_peaks(void *p0, double *p1, int64_t p2)
{
	for (int64_t i = 0; i < port_count(p2); i++)
		p1[i] = 0.0;
	return 0;
}

static int64_t port_set_factor(void *p0, double p1)
{
	PORT->volume = p1;
	for (int i = 0; i < MAX_CHANNELS; i++)
		PORT->factors[i] = p1;
	return 0;
}

STUB_EXPORT int64_t albetecNativeAudioSourcePeaks(void *p0, double *p1, int64_t p2) { return port_peaks(p0, p1, p2); }
STUB_EXPORT int64_t albetecNativeAudioSourceVolumeFactors(void *p0, double *p1, int64_t p2) { return port_get_factors(p0, p1, p2); }
STUB_EXPORT int64_t albetecNativeAudioSourceSetVolumeFactors(void *p0, double *p1, int64_t p2) { return port_set_factors(p0, p1, p2); }
STUB_EXPORT int64_t albetecNativeAudioSourceSetVolumeFactor(void *p0, double p1) { return port_set_factor(p0, p1); }
STUB_EXPORT int64_t albetecNativeAudioSourceVolumeFactor(void *p0, double *p1) { *p1 = PORT->volume; return 0; }
STUB_EXPORT int64_t albetecNativeAudioSourceSamplerate(void *p0, int64_t *p1) { *p1 = PORT->samplerate; return 0; }
STUB_EXPORT int64_t albetecNativeAudioSourceChannels(void *p0, int64_t *p1) { *p1 = PORT->channels; return 0; }
STUB_EXPORT void albetecNative___AudioSourceHalt(void *p0) { PORT->halted = 1; }

STUB_EXPORT int64_t albetecNativeAudioSinkPeaks(void *p0, double *p1, int64_t p2) { return port_peaks(p0, p1, p2); }
STUB_EXPORT int64_t albetecNativeAudioSinkVolumeFactors(void *p0, double *p1, int64_t p2) { return port_get_factors(p0, p1, p2); }
STUB_EXPORT int64_t albetecNativeAudioSinkSetVolumeFactors(void *p0, double *p1, int64_t p2) { return port_set_factors(p0, p1, p2); }
STUB_EXPORT int64_t albetecNativeAudioSinkSetVolumeFactor(void *p0, double p1) { return port_set_factor(p0, p1); }
STUB_EXPORT int64_t albetecNativeAudioSinkVolumeFactor(void *p0, double *p1) { *p1 = PORT->volume; return 0; }
STUB_EXPORT int64_t albetecNativeAudioSinkSamplerate(void *p0, int64_t *p1) { *p1 = PORT->samplerate; return 0; }
STUB_EXPORT int64_t albetecNativeAudioSinkChannels(void *p0, int64_t *p1) { *p1 = PORT->channels; return 0; }
STUB_EXPORT void albetecNative___AudioSinkHalt(void *p0) { PORT->halted = 1; }

/* ---- devices, readers and writers: the live list ------------------------------------------- */

static void media_destroy(stub_obj *obj)
{
	stub_media *m = (stub_media *)obj;
	pthread_mutex_lock(&audio_lock);
	for (int64_t i = 0; i < live_length; i++)
		if (live[i] == m) {
			live[i] = live[--live_length];
			break;
		}
	if (m->eventType == STUB_EVENT_FILE_READER_ENDED)
		live_readers--;
	if (m->eventType == STUB_EVENT_FILE_WRITER_ENDED)
		live_writers--;
	pthread_mutex_unlock(&audio_lock);
	stub_release(m->source);
	stub_release(m->sink);
}

static stub_media *media_new(int32_t sort, int64_t eventType, int64_t samplerate, int64_t rxChannels, int64_t txChannels)
{
	stub_media *m = stub_new(sizeof(stub_media), sort, media_destroy);
	m->eventType = eventType;
	m->samplerate = samplerate;
	m->channels = eventType == STUB_EVENT_FILE_WRITER_ENDED ? txChannels : rxChannels;
	if (eventType != STUB_EVENT_FILE_WRITER_ENDED)
		m->source = port_new(STUB_SORT_AUDIO_SOURCE, samplerate, rxChannels);
	if (eventType != STUB_EVENT_FILE_READER_ENDED)
		m->sink = port_new(STUB_SORT_AUDIO_SINK, samplerate, txChannels);
	pthread_mutex_lock(&audio_lock);
	if (live_length == live_capacity) {
		live_capacity = live_capacity ? live_capacity * 2 : 16;
		live = realloc(live, live_capacity * sizeof *live);
	}
	live[live_length++] = m;
	if (eventType == STUB_EVENT_FILE_READER_ENDED)
		live_readers++;
	if (eventType == STUB_EVENT_FILE_WRITER_ENDED)
		live_writers++;
	pthread_mutex_unlock(&audio_lock);
	return m;
}

#define MEDIA ((stub_media *)p0)

static void *media_from(void *p0, int32_t sort)
{
	return p0 && ((stub_obj *)p0)->sort == sort ? p0 : NULL;
}

/* Out-parameter: one reference to the object's source or sink. */
static int64_t media_port(stub_port *port, void **out)
{
	stub_retain(port);
	*out = port;
	return 0;
}

static int64_t media_terminate(void *p0)
{
	pthread_mutex_lock(&audio_lock);
	MEDIA->ended = 1;
	pthread_mutex_unlock(&audio_lock);
	return 0;
}

static int64_t media_end(void *p0, int32_t *p1)
{
	pthread_mutex_lock(&audio_lock);
	*p1 = MEDIA->ended;
	pthread_mutex_unlock(&audio_lock);
	return 0;
}

/* ---- sound card -------------------------------------------------------------------------- */

static int64_t device_create(void *id, int64_t samplerate, int64_t rx, int64_t tx, int mapOk, void **dev, int64_t *err)
{
	char *s = stub_string_utf8(id);
	*err = strcmp(s, STUB_SOUNDCARD_ID) ? STUB_DEV_DEVICE_ID_NOT_FOUND
		: samplerate != 8000 && samplerate != 16000 && samplerate != 48000 ? STUB_DEV_INVALID_SAMPLE_RATE
		: rx < 0 || rx > 1 || tx < 0 || tx > 1 || !mapOk ? STUB_DEV_INVALID_CHANNEL_COUNT : 0;
	free(s);
	*dev = NULL;
	if (*err)
		return STUB_ERR_AUDIO_DEVICE;
	*dev = media_new(STUB_SORT_AUDIO_DEVICE, STUB_EVENT_AUDIO_DEVICE_ENDED, samplerate, rx, tx);
	stub_trace("audio device created (%lld Hz)", (long long)samplerate);
	return 0;
}

STUB_EXPORT int64_t albetecNativeAudioDeviceCreate(void *p0, int64_t p1, void **p2, int64_t *p3)
{
	return device_create(p0, p1, 1, 1, 1, p2, p3);
}

STUB_EXPORT int64_t albetecNativeAudioDeviceCreateWithCount(void *p0, int64_t p1, int64_t p2, int64_t p3, void **p4, int64_t *p5)
{
	return device_create(p0, p1, p2, p3, 1, p4, p5);
}

/* The card has one channel each way: every map entry must be channel 0. */
STUB_EXPORT int64_t albetecNativeAudioDeviceCreateWithMap(void *p0, int64_t p1, int64_t *p2, int64_t p3, int64_t *p4, int64_t p5, void **p6, int64_t *p7)
{
	int ok = 1;
	for (int64_t i = 0; i < p3 && i < 2; i++)
		ok &= p2[i] == 0;
	for (int64_t i = 0; i < p5 && i < 2; i++)
		ok &= p4[i] == 0;
	return device_create(p0, p1, p3, p5, ok, p6, p7);
}

STUB_EXPORT void *albetecNativeAudioDeviceFrom(void *p0) { return media_from(p0, STUB_SORT_AUDIO_DEVICE); }
STUB_EXPORT int64_t albetecNativeAudioDeviceSource(void *p0, void **p1) { return media_port(MEDIA->source, p1); }
STUB_EXPORT int64_t albetecNativeAudioDeviceSink(void *p0, void **p1) { return media_port(MEDIA->sink, p1); }
STUB_EXPORT int64_t albetecNativeAudioDeviceEnd(void *p0, int32_t *p1) { return media_end(p0, p1); }
STUB_EXPORT int64_t albetecNativeAudioDeviceError(void *p0, int64_t *p1) { *p1 = MEDIA->error; return 0; }
STUB_EXPORT int64_t albetecNativeAudioDeviceTerminate(void *p0) { return media_terminate(p0); }

/* ---- bdsound devices --------------------------------------------------------------------- */

STUB_EXPORT int64_t albetecNativeBdsoundAudioDeviceCreate(void *p0, void *p1, int64_t p2, int64_t p3, void *p4, void *p5, void **p6, int64_t *p7)
{
	char *playback = stub_string_utf8(p0), *record = stub_string_utf8(p1);
	*p7 = strcmp(playback, STUB_BDSOUND_PLAYBACK_ID) || strcmp(record, STUB_BDSOUND_RECORD_ID) ? STUB_DEV_DEVICE_ID_NOT_FOUND : 0;
	free(playback);
	free(record);
	*p6 = NULL;
	if (*p7)
		return STUB_ERR_AUDIO_DEVICE;
	*p6 = media_new(STUB_SORT_BDSOUND_AUDIO_DEVICE, STUB_EVENT_BDSOUND_AUDIO_DEVICE_ENDED, p2, 1, 1);
	stub_trace("bdsound device created (%lld Hz, %lld ms)", (long long)p2, (long long)p3);
	return 0;
}

STUB_EXPORT void *albetecNativeBdsoundAudioDeviceFrom(void *p0) { return media_from(p0, STUB_SORT_BDSOUND_AUDIO_DEVICE); }
STUB_EXPORT int64_t albetecNativeBdsoundAudioDeviceSource(void *p0, void **p1) { return media_port(MEDIA->source, p1); }
STUB_EXPORT int64_t albetecNativeBdsoundAudioDeviceSink(void *p0, void **p1) { return media_port(MEDIA->sink, p1); }
STUB_EXPORT int64_t albetecNativeBdsoundAudioDeviceEnd(void *p0, int32_t *p1) { return media_end(p0, p1); }
STUB_EXPORT int64_t albetecNativeBdsoundAudioDeviceError(void *p0, int64_t *p1) { *p1 = MEDIA->error; return 0; }
STUB_EXPORT int64_t albetecNativeBdsoundAudioDeviceTerminate(void *p0) { return media_terminate(p0); }
STUB_EXPORT int64_t albetecNativeBdsoundAudioDeviceLecEx(void *p0, int32_t *p1, int64_t *p2) { *p1 = MEDIA->lec; *p2 = 0; return 0; }
STUB_EXPORT int64_t albetecNativeBdsoundAudioDeviceSetLecEx(void *p0, int32_t p1, int64_t *p2) { MEDIA->lec = p1 != 0; *p2 = 0; return 0; }
STUB_EXPORT int64_t albetecNativeBdsoundAudioDeviceLecAttenuationEx(void *p0, double *p1, int64_t *p2) { *p1 = MEDIA->lecAttenuation; *p2 = 0; return 0; }
STUB_EXPORT int64_t albetecNativeBdsoundAudioDeviceSetLecAttenuationEx(void *p0, double p1, int64_t *p2) { MEDIA->lecAttenuation = p1; *p2 = 0; return 0; }
STUB_EXPORT int64_t albetecNativeBdsoundAudioDeviceAecEx(void *p0, int32_t *p1, int64_t *p2) { *p1 = MEDIA->aec; *p2 = 0; return 0; }
STUB_EXPORT int64_t albetecNativeBdsoundAudioDeviceSetAecEx(void *p0, int32_t p1, int64_t *p2) { MEDIA->aec = p1 != 0; *p2 = 0; return 0; }
STUB_EXPORT int64_t albetecNativeBdsoundAudioDeviceSetMicControlEx(void *p0, int32_t p1, int64_t *p2) { MEDIA->micControl = p1 != 0; *p2 = 0; return 0; }
STUB_EXPORT int64_t albetecNativeBdsoundAudioDeviceSuspend(void *p0, int64_t *p1) { MEDIA->suspended = 1; *p1 = 0; return 0; }
STUB_EXPORT int64_t albetecNativeBdsoundAudioDeviceResume(void *p0, int64_t *p1) { MEDIA->suspended = 0; *p1 = 0; return 0; }
STUB_EXPORT int64_t albetecNativeBdsoundAudioDeviceResumeWithDiagnostics(void *p0, void *p1, int64_t *p2) { MEDIA->suspended = 0; *p2 = 0; return 0; }
STUB_EXPORT int64_t albetecNativeBdsoundAudioDeviceSuspended(void *p0, int64_t *p1, int32_t *p2) { *p2 = MEDIA->suspended; *p1 = 0; return 0; }

/* ---- WAV headers ------------------------------------------------------------------------- */

/* WAV format tag and bits per sample of each file encoding (ALAW 0 … FLOAT32 6). */
static const int wav_format[7] = { 6, 7, 1, 1, 1, 1, 3 };
static const int wav_bits[7] = { 8, 8, 8, 16, 24, 32, 32 };

static uint32_t le(const uint8_t *b, int n)
{
	uint32_t v = 0;
	while (n--)
		v = v << 8 | b[n];
	return v;
}

static uint8_t *put(uint8_t *b, uint32_t v, int n)
{
	for (int i = 0; i < n; i++, v >>= 8)
		*b++ = (uint8_t)v;
	return b;
}

/* Reads the RIFF/WAVE header up to the fmt chunk; 0 or an albetecAudioFileError number. */
static int64_t wav_read(FILE *f, int64_t *samplerate, int64_t *channels, int64_t *encoding)
{
	uint8_t h[12], c[8], fmt[16];
	if (fread(h, 1, 12, f) != 12 || memcmp(h, "RIFF", 4) || memcmp(h + 8, "WAVE", 4))
		return STUB_FILE_UNRECOGNIZED_FORMAT;
	for (;;) {
		if (fread(c, 1, 8, f) != 8)
			return STUB_FILE_MALFORMED;
		uint32_t size = le(c + 4, 4);
		if (!memcmp(c, "fmt ", 4)) {
			if (size < 16 || fread(fmt, 1, 16, f) != 16)
				return STUB_FILE_MALFORMED;
			break;
		}
		if (fseek(f, size + (size & 1), SEEK_CUR))
			return STUB_FILE_MALFORMED;
	}
	uint32_t format = le(fmt, 2), bits = le(fmt + 14, 2);
	*channels = le(fmt + 2, 2);
	*samplerate = le(fmt + 4, 4);
	for (int64_t e = 0; e < 7; e++)
		if (wav_format[e] == (int)format && (format != 1 || wav_bits[e] == (int)bits)) {
			*encoding = e;
			return 0;
		}
	return STUB_FILE_UNSUPPORTED_ENCODING;
}

/* Writes a 44-byte (PCM) or 46-byte (other formats) WAV header with an empty data chunk. */
static int wav_write(FILE *f, int64_t samplerate, int64_t channels, int64_t encoding)
{
	uint8_t h[46], *b = h;
	int format = wav_format[encoding], bits = wav_bits[encoding];
	int fmtSize = format == 1 ? 16 : 18;
	memcpy(b, "RIFF", 4);
	b = put(b + 4, 20 + fmtSize, 4);
	memcpy(b, "WAVEfmt ", 8);
	b = put(b + 8, fmtSize, 4);
	b = put(b, format, 2);
	b = put(b, (uint32_t)channels, 2);
	b = put(b, (uint32_t)samplerate, 4);
	b = put(b, (uint32_t)(samplerate * channels * bits / 8), 4);
	b = put(b, (uint32_t)(channels * bits / 8), 2);
	b = put(b, bits, 2);
	if (fmtSize == 18)
		b = put(b, 0, 2);
	memcpy(b, "data", 4);
	b = put(b + 4, 0, 4);
	return fwrite(h, 1, b - h, f) == (size_t)(b - h) ? 0 : -1;
}

/* ---- file readers ------------------------------------------------------------------------ */

/* wav: read the format from the header (file type 2 WAV); else take the one given (1 Raw). */
static int64_t reader_create(void *path, int wav, int64_t samplerate, int64_t channels, int64_t encoding, int loop, void **r, int64_t *err)
{
	char *name = stub_string_utf8(path);
	FILE *f = fopen(name, "rb");
	*err = f ? 0 : STUB_FILE_SYSTEM;
	if (f && wav)
		*err = wav_read(f, &samplerate, &channels, &encoding);
	if (f)
		fclose(f);
	*r = NULL;
	if (!*err) {
		stub_media *m = media_new(STUB_SORT_AUDIO_FILE_READER, STUB_EVENT_FILE_READER_ENDED, samplerate, channels, 0);
		m->fileType = wav ? 2 : 1;
		m->encoding = encoding;
		m->loop = loop != 0;
		*r = m;
		stub_trace("file reader created: %s", name);
	}
	free(name);
	return *err ? STUB_ERR_FILE_OPEN : 0;
}

STUB_EXPORT int64_t albetecNativeAudioFileReaderCreate(void *p0, int32_t p1, void **p2, int64_t *p3)
{
	return reader_create(p0, 1, 0, 0, 0, p1, p2, p3);
}

STUB_EXPORT int64_t albetecNativeAudioFileReaderCreateFormat(void *p0, int64_t p1, int64_t p2, int64_t p3, int32_t p4, void **p5, int64_t *p6)
{
	return reader_create(p0, 0, p1, p2, p3, p4, p5, p6);
}

STUB_EXPORT void *albetecNativeAudioFileReaderFrom(void *p0) { return media_from(p0, STUB_SORT_AUDIO_FILE_READER); }
STUB_EXPORT int64_t albetecNativeAudioFileReaderSource(void *p0, void **p1) { return media_port(MEDIA->source, p1); }
STUB_EXPORT int64_t albetecNativeAudioFileReaderEnd(void *p0, int32_t *p1) { return media_end(p0, p1); }
STUB_EXPORT int64_t albetecNativeAudioFileReaderError(void *p0, int64_t *p1) { *p1 = MEDIA->error; return 0; }
STUB_EXPORT int64_t albetecNativeAudioFileReaderTerminate(void *p0) { return media_terminate(p0); }
STUB_EXPORT int64_t albetecNativeAudioFileReaderPosition(void *p0, int64_t *p1) { (void)p0; *p1 = 0; return 0; }
STUB_EXPORT int64_t albetecNativeAudioFileReaderFileType(void *p0, int64_t *p1) { *p1 = MEDIA->fileType; return 0; }
STUB_EXPORT int64_t albetecNativeAudioFileReaderSamplerate(void *p0, int64_t *p1) { *p1 = MEDIA->samplerate; return 0; }
STUB_EXPORT int64_t albetecNativeAudioFileReaderChannels(void *p0, int64_t *p1) { *p1 = MEDIA->channels; return 0; }

/* ---- file writers ------------------------------------------------------------------------ */

/* (path, fileType, samplerate, channels, encoding, maxDuration, append, &writer, &error).
 * Appending to a file that has data leaves it as it is; otherwise the file is created with a WAV
 * header (no header for file type 1 Raw). */
STUB_EXPORT int64_t albetecNativeAudioFileWriterCreateFormat(void *p0, int64_t p1, int64_t p2, int64_t p3, int64_t p4, int64_t p5, int32_t p6, void **p7, int64_t *p8)
{
	char *name = stub_string_utf8(p0);
	struct stat st;
	int keep = p6 && stat(name, &st) == 0 && st.st_size > 0;
	FILE *f = NULL;
	*p8 = p4 < 0 || p4 > 6 ? STUB_FILE_UNSUPPORTED_ENCODING : !(f = fopen(name, keep ? "ab" : "wb")) ? STUB_FILE_SYSTEM : 0;
	if (f && !keep && p1 != 1 && wav_write(f, p2, p3, p4))
		*p8 = STUB_FILE_SYSTEM;
	if (f && fclose(f))
		*p8 = STUB_FILE_SYSTEM;
	*p7 = NULL;
	if (!*p8) {
		stub_media *m = media_new(STUB_SORT_AUDIO_FILE_WRITER, STUB_EVENT_FILE_WRITER_ENDED, p2, 0, p3);
		m->fileType = p1;
		m->encoding = p4;
		m->maxDuration = p5;
		*p7 = m;
		stub_trace("file writer created: %s", name);
	}
	free(name);
	return *p8 ? STUB_ERR_FILE_OPEN : 0;
}

STUB_EXPORT void *albetecNativeAudioFileWriterFrom(void *p0) { return media_from(p0, STUB_SORT_AUDIO_FILE_WRITER); }
STUB_EXPORT int64_t albetecNativeAudioFileWriterSink(void *p0, void **p1) { return media_port(MEDIA->sink, p1); }
STUB_EXPORT int64_t albetecNativeAudioFileWriterEnd(void *p0, int32_t *p1) { return media_end(p0, p1); }
STUB_EXPORT int64_t albetecNativeAudioFileWriterError(void *p0, int64_t *p1) { *p1 = MEDIA->error; return 0; }
STUB_EXPORT int64_t albetecNativeAudioFileWriterTerminate(void *p0) { return media_terminate(p0); }
STUB_EXPORT int64_t albetecNativeAudioFileWriterDuration(void *p0, int64_t *p1) { (void)p0; *p1 = 0; return 0; }

/* ---- streams ----------------------------------------------------------------------------- */

static void stream_destroy(stub_obj *obj)
{
	stub_stream *s = (stub_stream *)obj;
	stub_release(s->source);
	stub_release(s->sink);
	pthread_mutex_lock(&audio_lock);
	live_streams--;
	pthread_mutex_unlock(&audio_lock);
}

STUB_EXPORT int64_t albetecNativeAudioStreamCreateEx(void *p0, int64_t p1, void *p2, int64_t p3, int64_t p4, void **p5)
{
	if (!p0 || !p2)
		return STUB_ERR_INVALID_ARGUMENT;
	stub_stream *s = stub_new(sizeof(stub_stream), STUB_SORT_AUDIO_STREAM, stream_destroy);
	stub_retain(p0);
	stub_retain(p2);
	s->source = p0;
	s->sink = p2;
	s->sourceMask = p1;
	s->sinkMask = p3;
	s->maxFrames = p4 > 0 ? p4 : STREAM_DEFAULT_BUFFER;
	s->volume = 1.0;
	pthread_mutex_lock(&audio_lock);
	live_streams++;
	pthread_mutex_unlock(&audio_lock);
	*p5 = s;
	return 0;
}

#define STREAM ((stub_stream *)p0)

STUB_EXPORT int64_t albetecNativeAudioStreamVolumeFactor(void *p0, double *p1) { *p1 = STREAM->volume; return 0; }
STUB_EXPORT int64_t albetecNativeAudioStreamSetVolumeFactor(void *p0, double p1) { STREAM->volume = p1; return 0; }
STUB_EXPORT int64_t albetecNativeAudioStreamDroppedFrames(void *p0, int64_t *p1) { *p1 = STREAM->droppedFrames; return 0; }
STUB_EXPORT int64_t albetecNativeAudioStreamMaxFramesBuffered(void *p0, int64_t *p1) { *p1 = STREAM->maxFrames; return 0; }

/* ---- test exports (only tests call them) -------------------------------------------------- */

/* Ends every live device (11), bdsound device (12), reader (13) or writer (14) not ended yet and
 * posts its ended event with the object. */
STUB_EXPORT void albetecStubTestEnd(int64_t eventType)
{
	stub_media **ending;
	int64_t n = 0;
	pthread_mutex_lock(&audio_lock);
	ending = malloc((live_length + 1) * sizeof *ending);
	for (int64_t i = 0; i < live_length; i++) {
		stub_media *m = live[i];
		int32_t count = __atomic_load_n(&m->obj.refcount, __ATOMIC_SEQ_CST);
		if (m->eventType != eventType || m->ended)
			continue;
		/* take a reference unless the object is being freed right now */
		while (count > 0 && !__atomic_compare_exchange_n(&m->obj.refcount, &count, count + 1, 0, __ATOMIC_SEQ_CST, __ATOMIC_SEQ_CST))
			;
		if (count > 0) {
			m->ended = 1;
			ending[n++] = m;
		}
	}
	pthread_mutex_unlock(&audio_lock);
	for (int64_t i = 0; i < n; i++) {
		stub_event_post(eventType, ending[i]);
		stub_release(ending[i]);
	}
	free(ending);
}

STUB_EXPORT int64_t albetecStubTestLiveStreams(void)
{
	pthread_mutex_lock(&audio_lock);
	int64_t n = live_streams;
	pthread_mutex_unlock(&audio_lock);
	return n;
}

STUB_EXPORT int64_t albetecStubTestLiveReaders(void)
{
	pthread_mutex_lock(&audio_lock);
	int64_t n = live_readers;
	pthread_mutex_unlock(&audio_lock);
	return n;
}

STUB_EXPORT int64_t albetecStubTestLiveWriters(void)
{
	pthread_mutex_lock(&audio_lock);
	int64_t n = live_writers;
	pthread_mutex_unlock(&audio_lock);
	return n;
}
