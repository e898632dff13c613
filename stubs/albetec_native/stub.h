/*
 * stub.h - internal header of the engine stand-in (stubs/albetec_native).
 *
 * This is NOT the native SIP telephony engine: that engine can't be had here. The stand-in is a
 * plain replacement that lets the albetec wrapper and albetec_in run: it keeps what it is told and
 * answers from it, moves no sound and speaks no SIP. This header is shared by its .c files only;
 * the wrapper sees nothing but the exported functions that NativeMethods.Imports.cs imports.
 *
 * Conventions of all files:
 * - C# long is int64_t, C# int is int32_t, C# double is double, pointers are pointers.
 * - Every object handed to the wrapper starts with stub_obj; its retain count is at byte 24.
 *   A new object has count 1. An out-parameter hands over one reference, and so does a function
 *   that creates an object (…Create…, …ToString, pbStringCreate…, pbBufferCreate…). Accessors that
 *   return a pointer (…From, event getters, pbVectorObjAt, pbStringFrom) lend it: no reference.
 * - A long result is an error code, 0 for none (see the STUB_ERR_… numbers below).
 */
#ifndef ALBETEC_STUB_H
#define ALBETEC_STUB_H

#include <pthread.h>
#include <stddef.h>
#include <stdint.h>
#include <time.h>

#define STUB_EXPORT __attribute__((visibility("default")))

/* ---- objects ---------------------------------------------------------------------------- */

enum stub_sort {
	STUB_SORT_STRING = 1, STUB_SORT_BUFFER, STUB_SORT_VECTOR, STUB_SORT_SIGNAL, STUB_SORT_MONITOR,
	STUB_SORT_IN_ADDRESS, STUB_SORT_EVENT, STUB_SORT_CALL, STUB_SORT_AUDIO_DEVICE_INFO,
	STUB_SORT_AUDIO_DEVICE, STUB_SORT_BDSOUND_AUDIO_DEVICE, STUB_SORT_AUDIO_FILE_READER,
	STUB_SORT_AUDIO_FILE_WRITER, STUB_SORT_AUDIO_SOURCE, STUB_SORT_AUDIO_SINK,
	STUB_SORT_AUDIO_STREAM, STUB_SORT_CONFIGURATION, STUB_SORT_CONFIGURATION_ENDPOINT,
	STUB_SORT_CONFIGURATION_CODEC, STUB_SORT_CONFIGURATION_PARAMETER, STUB_SORT_NETWORK_INTERFACE
};

typedef struct stub_obj {
	/* Frees what the object owns (not the object itself); may be NULL. */
	void (*destroy)(struct stub_obj *obj);
	int32_t sort;
	char reserved[24 - sizeof(void *) - sizeof(int32_t)];
	volatile int32_t refcount; /* byte 24 */
	int32_t pad;
} stub_obj;

_Static_assert(offsetof(stub_obj, refcount) == 24, "retain count must be at byte 24");

/* calloc(size), count 1. size is the size of the whole struct that starts with stub_obj. */
void *stub_new(size_t size, int32_t sort, void (*destroy)(stub_obj *obj));
void stub_retain(void *obj);   /* NULL is ignored */
void stub_release(void *obj);  /* NULL is ignored; frees at 0 */

/* ---- strings, buffers, vectors (pb.c) --------------------------------------------------- */

typedef struct stub_string {
	stub_obj obj;
	int64_t length;   /* in code points */
	uint32_t *chars;  /* 32-bit code points */
} stub_string;

stub_string *stub_string_new(const char *utf8);            /* NULL gives "" */
char *stub_string_utf8(const stub_string *s);              /* malloc'd, NUL-terminated; NULL s gives "" */

typedef struct stub_buffer {
	stub_obj obj;
	int64_t length;
	uint8_t *bytes;
} stub_buffer;

stub_buffer *stub_buffer_new(const void *bytes, int64_t length);

typedef struct stub_vector {
	stub_obj obj;
	int64_t length, capacity;
	stub_obj **items;
} stub_vector;

stub_vector *stub_vector_new(void);
void stub_vector_push(stub_vector *v, void *obj);          /* takes over the caller's reference */
void stub_vector_push_string(stub_vector *v, const char *utf8);

/* Signals and the event queue share one lock and condition variable, so that
 * albetecNativeSystemEventWait can wait for an event and an abort signal at once. */
extern pthread_mutex_t stub_lock;
extern pthread_cond_t stub_cond;
int stub_signal_asserted(void *signal);                            /* call with stub_lock held */
void stub_deadline(int64_t ms, struct timespec *deadline);         /* now + ms */
int stub_cond_wait_ms(int64_t ms, const struct timespec *deadline); /* one wait on stub_cond; 0 once the deadline passed (ms < 0: none) */

void *stub_in_address_new(const void *bytes, int64_t length);      /* 4 or 16 bytes */

/* ---- system (system.c) ------------------------------------------------------------------- */

/* Event types, as albetecNativeSystemEventWait hands them out. */
enum stub_event_type {
	STUB_EVENT_NONE = 0, STUB_EVENT_INCOMING_CALL = 1, STUB_EVENT_CALL_STATE = 2,
	STUB_EVENT_REMOTE_IRI = 3, STUB_EVENT_REMOTE_DISPLAY_NAME = 4, STUB_EVENT_DTMF = 5,
	STUB_EVENT_SIP_INFO = 6, STUB_EVENT_HOLD_STATE = 7, STUB_EVENT_REDIRECTION = 8,
	STUB_EVENT_MEDIA_CHANGE = 9, STUB_EVENT_REGISTRATION_STATE = 10,
	STUB_EVENT_AUDIO_DEVICE_ENDED = 11, STUB_EVENT_BDSOUND_AUDIO_DEVICE_ENDED = 12,
	STUB_EVENT_FILE_READER_ENDED = 13, STUB_EVENT_FILE_WRITER_ENDED = 14,
	STUB_EVENT_SOUNDCARDS_CHANGED = 15, STUB_EVENT_NETWORK_CHANGED = 16
};

/* Queues an event (retains obj, which may be NULL) and writes a trace line for it. */
void stub_event_post(int64_t type, void *obj);

/* Writes one line to the trace file, if tracing is on (printf format, no newline needed). */
void stub_trace(const char *fmt, ...);

/* Stacks loaded by albetecNativeSystemConfigLoadFile. An empty or NULL name is the default stack. */
int stub_stack_exists(const char *name);
int stub_stack_listens_calls(const char *name);  /* set by albetecNativeSystemSetCallListen */
char *stub_stack_resolve(const char *name);      /* malloc'd real name, NULL if no such stack */

/* ---- configuration (config.c) ------------------------------------------------------------ */

typedef struct stub_stack_def {
	char *name;
	char *comment;
} stub_stack_def;

/* Reads the stacks (enabled endpoints) of a configuration file written by
 * albetecNativeConfigurationWriteToFile. Returns 0 and a malloc'd array (names and comments
 * malloc'd too), -1 when the file can't be opened, -2 when it is malformed. */
int stub_config_read_stacks(const char *path, stub_stack_def **stacks, int64_t *count);

/* ---- audio (audio.c) -------------------------------------------------------------------- */

/* A source or sink of the given format (a call's own, made on first ask). */
void *stub_audio_source_new(int64_t samplerate, int64_t channels);
void *stub_audio_sink_new(int64_t samplerate, int64_t channels);

/* ---- the stand-in's devices -------------------------------------------------------------- */

#define STUB_SOUNDCARD_ID "stub:soundcard"
#define STUB_SOUNDCARD_NAME "Stand-in sound card"
#define STUB_BDSOUND_PLAYBACK_ID "stub:bdsound-playback"
#define STUB_BDSOUND_RECORD_ID "stub:bdsound-record"

/* ---- error numbers ----------------------------------------------------------------------- */

/* System and call functions (NativeMethods.Conversions.cs nativeErrorToManagedError). */
#define STUB_ERR_ERROR 1
#define STUB_ERR_INVALID_ARGUMENT 2
#define STUB_ERR_INVALID_STATE 3
#define STUB_ERR_INVALID_NAME 4
#define STUB_ERR_INVALID_IRI 8
#define STUB_ERR_INVALID_STACK 9
#define STUB_ERR_AUDIO_DEVICE 14
#define STUB_ERR_FILE_OPEN 15
#define STUB_ERR_TIMEOUT 18
#define STUB_ERR_LICENSE 19
#define STUB_ERR_VERSION_MISMATCH 20
#define STUB_ERR_CONFIGURATION_PROBLEM 21

/* Configuration functions (nativeConfigurationErrorToManagedError). */
#define STUB_CFG_ERROR 1
#define STUB_CFG_INVALID_ARGUMENT 2
#define STUB_CFG_INVALID_STACK 3
#define STUB_CFG_DUPLICATE 4
#define STUB_CFG_DOES_NOT_EXIST 5
#define STUB_CFG_INVALID_PARAMETER_VALUE 6
#define STUB_CFG_INVALID_PARAMETER_RANGE 7
#define STUB_CFG_FILE 8
#define STUB_CFG_PARAMETER_NOT_SET 9
#define STUB_CFG_INVALID_PARAMETER_TYPE 10
#define STUB_CFG_CONFLICT 11
#define STUB_CFG_PARAMETER_IS_CONST 12

/* Trailing long* of device and bdsound functions (albetecAudioDeviceError numbers). */
#define STUB_DEV_DEVICE_ID_NOT_FOUND 1
#define STUB_DEV_INVALID_STATE 5
#define STUB_DEV_INVALID_SAMPLE_RATE 9997
#define STUB_DEV_INVALID_CHANNEL_COUNT 9998

/* Trailing long* of reader and writer functions (albetecAudioFileError numbers). */
#define STUB_FILE_UNRECOGNIZED_FORMAT 1
#define STUB_FILE_SYSTEM 2
#define STUB_FILE_MALFORMED 3
#define STUB_FILE_UNSUPPORTED_ENCODING 4

#endif
