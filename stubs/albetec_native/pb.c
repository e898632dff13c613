/*
 * pb.c - the base layer of the engine stand-in: objects and their retain counts, strings (32-bit
 * code points), buffers, vectors, signals, recursive monitors, runtime flags, thread encapsulation
 * and IN addresses. See system.c for what the stand-in is.
 *
 * Signals and the event queue of system.c share one lock and one condition variable (stub_lock,
 * stub_cond), so albetecNativeSystemEventWait can wait for an event and an abort signal at once.
 */
#include "stub.h"

#include <ctype.h>
#include <errno.h>
#include <pthread.h>
#include <stdlib.h>
#include <string.h>
#include <time.h>

pthread_mutex_t stub_lock = PTHREAD_MUTEX_INITIALIZER;
pthread_cond_t stub_cond = PTHREAD_COND_INITIALIZER;

/* ---- objects ---------------------------------------------------------------------------- */

STUB_EXPORT void pb___ObjFree(stub_obj *obj);

void *stub_new(size_t size, int32_t sort, void (*destroy)(stub_obj *obj))
{
	stub_obj *obj = calloc(1, size);
	obj->destroy = destroy;
	obj->sort = sort;
	obj->refcount = 1;
	return obj;
}

void stub_retain(void *obj)
{
	if (obj)
		__atomic_add_fetch(&((stub_obj *)obj)->refcount, 1, __ATOMIC_SEQ_CST);
}

void stub_release(void *obj)
{
	if (obj && __atomic_sub_fetch(&((stub_obj *)obj)->refcount, 1, __ATOMIC_SEQ_CST) == 0)
		pb___ObjFree(obj);
}

STUB_EXPORT int32_t pb___RetainCountIncrement(int32_t *count)
{
	return __atomic_add_fetch(count, 1, __ATOMIC_SEQ_CST);
}

STUB_EXPORT int32_t pb___RetainCountDecrement(int32_t *count)
{
	return __atomic_sub_fetch(count, 1, __ATOMIC_SEQ_CST);
}

STUB_EXPORT void pb___ObjFree(stub_obj *obj)
{
	if (!obj)
		return;
	if (obj->destroy)
		obj->destroy(obj);
	free(obj);
}

STUB_EXPORT void pbMemFree(void *p)
{
	free(p);
}

STUB_EXPORT int64_t pbIntBitCount(int64_t value)
{
	return __builtin_popcountll((unsigned long long)value);
}

/* ---- strings ---------------------------------------------------------------------------- */

static void string_destroy(stub_obj *obj)
{
	free(((stub_string *)obj)->chars);
}

static stub_string *string_from_chars(const uint32_t *chars, int64_t length)
{
	stub_string *s = stub_new(sizeof(stub_string), STUB_SORT_STRING, string_destroy);
	s->length = length > 0 ? length : 0;
	s->chars = malloc((size_t)(s->length + 1) * sizeof(uint32_t));
	if (s->length)
		memcpy(s->chars, chars, (size_t)s->length * sizeof(uint32_t));
	return s;
}

/* Decodes length bytes of UTF-8; a malformed byte gives U+FFFD. */
static stub_string *string_from_utf8(const uint8_t *p, int64_t length)
{
	stub_string *s = stub_new(sizeof(stub_string), STUB_SORT_STRING, string_destroy);
	int64_t i = 0;
	s->chars = malloc((size_t)(length + 1) * sizeof(uint32_t));
	while (i < length) {
		uint32_t c = p[i];
		int more = c >= 0xF0 && c < 0xF8 ? 3 : c >= 0xE0 && c < 0xF0 ? 2 : c >= 0xC0 && c < 0xE0 ? 1 : 0;
		int k;
		if (more)
			c &= 0x3F >> more;
		else if (c >= 0x80)
			c = 0xFFFD;
		for (k = 1; k <= more; k++) {
			if (i + k >= length || (p[i + k] & 0xC0) != 0x80)
				break;
			c = (c << 6) | (p[i + k] & 0x3F);
		}
		if (k <= more) {
			c = 0xFFFD;
			more = k - 1;
		}
		s->chars[s->length++] = c;
		i += more + 1;
	}
	return s;
}

stub_string *stub_string_new(const char *utf8)
{
	if (!utf8)
		utf8 = "";
	return string_from_utf8((const uint8_t *)utf8, (int64_t)strlen(utf8));
}

static char *utf8_of(const stub_string *s, int64_t *bytes)
{
	int64_t n = 0, i;
	char *out = malloc((size_t)(s ? s->length : 0) * 4 + 1);
	for (i = 0; s && i < s->length; i++) {
		uint32_t c = s->chars[i];
		if (c < 0x80) {
			out[n++] = (char)c;
		} else if (c < 0x800) {
			out[n++] = (char)(0xC0 | (c >> 6));
			out[n++] = (char)(0x80 | (c & 0x3F));
		} else if (c < 0x10000) {
			out[n++] = (char)(0xE0 | (c >> 12));
			out[n++] = (char)(0x80 | ((c >> 6) & 0x3F));
			out[n++] = (char)(0x80 | (c & 0x3F));
		} else {
			out[n++] = (char)(0xF0 | ((c >> 18) & 0x07));
			out[n++] = (char)(0x80 | ((c >> 12) & 0x3F));
			out[n++] = (char)(0x80 | ((c >> 6) & 0x3F));
			out[n++] = (char)(0x80 | (c & 0x3F));
		}
	}
	out[n] = 0;
	if (bytes)
		*bytes = n;
	return out;
}

char *stub_string_utf8(const stub_string *s)
{
	return utf8_of(s, NULL);
}

STUB_EXPORT stub_string *pbStringCreate(void)
{
	return string_from_chars(NULL, 0);
}

STUB_EXPORT stub_string *pbStringCreateFromCharsCopy(const uint32_t *chars, int64_t length)
{
	return string_from_chars(chars, length);
}

STUB_EXPORT stub_string *pbStringCreateFromUtf8(const uint8_t *bytes, int64_t length)
{
	return string_from_utf8(bytes, length > 0 ? length : 0);
}

/* Always NUL-terminated; the byte count (without the NUL) goes to *length when it is given. */
STUB_EXPORT uint8_t *pbStringConvertToUtf8(stub_string *s, int32_t terminate, int64_t *length)
{
	(void)terminate;
	return (uint8_t *)utf8_of(s, length);
}

STUB_EXPORT int64_t pbStringLength(stub_string *s)
{
	return s ? s->length : 0;
}

STUB_EXPORT stub_string *pbStringFrom(stub_obj *obj)
{
	return obj && obj->sort == STUB_SORT_STRING ? (stub_string *)obj : NULL;
}

/* *s becomes a new string: *s, then delimiter when *s is not empty, then text. A negative length
 * stands for a NUL-terminated text. */
STUB_EXPORT void pbStringDelimitedAppendCstr(stub_string **s, const char *delimiter, int64_t delimiterLength,
	const char *text, int64_t textLength)
{
	stub_string *old = *s, *d, *t, *r;
	int64_t n = old ? old->length : 0;
	d = string_from_utf8((const uint8_t *)delimiter,
		delimiter ? (delimiterLength < 0 ? (int64_t)strlen(delimiter) : delimiterLength) : 0);
	t = string_from_utf8((const uint8_t *)text, text ? (textLength < 0 ? (int64_t)strlen(text) : textLength) : 0);
	r = string_from_chars(NULL, 0);
	r->chars = realloc(r->chars, (size_t)(n + d->length + t->length + 1) * sizeof(uint32_t));
	if (n)
		memcpy(r->chars, old->chars, (size_t)n * sizeof(uint32_t));
	r->length = n;
	if (n) {
		memcpy(r->chars + r->length, d->chars, (size_t)d->length * sizeof(uint32_t));
		r->length += d->length;
	}
	memcpy(r->chars + r->length, t->chars, (size_t)t->length * sizeof(uint32_t));
	r->length += t->length;
	stub_release(d);
	stub_release(t);
	stub_release(old);
	*s = r;
}

/* ---- buffers ---------------------------------------------------------------------------- */

static void buffer_destroy(stub_obj *obj)
{
	free(((stub_buffer *)obj)->bytes);
}

stub_buffer *stub_buffer_new(const void *bytes, int64_t length)
{
	stub_buffer *b = stub_new(sizeof(stub_buffer), STUB_SORT_BUFFER, buffer_destroy);
	b->length = length > 0 ? length : 0;
	b->bytes = malloc((size_t)b->length + 1);
	if (b->length)
		memcpy(b->bytes, bytes, (size_t)b->length);
	return b;
}

STUB_EXPORT stub_buffer *pbBufferCreate(void)
{
	return stub_buffer_new(NULL, 0);
}

STUB_EXPORT stub_buffer *pbBufferCreateFromBytesCopy(const uint8_t *bytes, int64_t length)
{
	return stub_buffer_new(bytes, length);
}

STUB_EXPORT int64_t pbBufferLength(stub_buffer *b)
{
	return b ? b->length : 0;
}

STUB_EXPORT uint8_t *pbBufferBacking(stub_buffer *b)
{
	return b ? b->bytes : NULL;
}

/* ---- vectors ---------------------------------------------------------------------------- */

static void vector_destroy(stub_obj *obj)
{
	stub_vector *v = (stub_vector *)obj;
	int64_t i;
	for (i = 0; i < v->length; i++)
		stub_release(v->items[i]);
	free(v->items);
}

stub_vector *stub_vector_new(void)
{
	return stub_new(sizeof(stub_vector), STUB_SORT_VECTOR, vector_destroy);
}

void stub_vector_push(stub_vector *v, void *obj)
{
	if (v->length == v->capacity) {
		v->capacity = v->capacity ? v->capacity * 2 : 4;
		v->items = realloc(v->items, (size_t)v->capacity * sizeof(stub_obj *));
	}
	v->items[v->length++] = obj;
}

void stub_vector_push_string(stub_vector *v, const char *utf8)
{
	stub_vector_push(v, stub_string_new(utf8));
}

STUB_EXPORT int64_t pbVectorLength(stub_vector *v)
{
	return v ? v->length : 0;
}

STUB_EXPORT stub_obj *pbVectorObjAt(stub_vector *v, int64_t index)
{
	return v && index >= 0 && index < v->length ? v->items[index] : NULL;
}

/* ---- signals ---------------------------------------------------------------------------- */

typedef struct stub_signal {
	stub_obj obj;
	int asserted; /* under stub_lock; stays set once set */
} stub_signal;

STUB_EXPORT stub_signal *pbSignalCreate(void)
{
	return stub_new(sizeof(stub_signal), STUB_SORT_SIGNAL, NULL);
}

STUB_EXPORT void pbSignalAssert(stub_signal *signal)
{
	pthread_mutex_lock(&stub_lock);
	signal->asserted = 1;
	pthread_cond_broadcast(&stub_cond);
	pthread_mutex_unlock(&stub_lock);
}

/* Caller holds stub_lock. */
int stub_signal_asserted(void *signal)
{
	return ((stub_signal *)signal)->asserted;
}

/* deadline = now + ms (CLOCK_REALTIME, as stub_cond uses). */
void stub_deadline(int64_t ms, struct timespec *deadline)
{
	clock_gettime(CLOCK_REALTIME, deadline);
	deadline->tv_sec += ms / 1000;
	deadline->tv_nsec += (ms % 1000) * 1000000;
	if (deadline->tv_nsec >= 1000000000) {
		deadline->tv_sec++;
		deadline->tv_nsec -= 1000000000;
	}
}

/* Caller holds stub_lock. Waits on stub_cond, without end when ms < 0. Returns 0 on timeout. */
int stub_cond_wait_ms(int64_t ms, const struct timespec *deadline)
{
	if (ms < 0)
		return pthread_cond_wait(&stub_cond, &stub_lock), 1;
	return pthread_cond_timedwait(&stub_cond, &stub_lock, deadline) != ETIMEDOUT;
}

/* Non-zero if the signal is asserted within ms milliseconds (a negative ms waits without end). */
STUB_EXPORT int32_t pbSignalWaitTimed(stub_signal *signal, int64_t ms)
{
	struct timespec deadline;
	int asserted;
	stub_deadline(ms < 0 ? 0 : ms, &deadline);
	pthread_mutex_lock(&stub_lock);
	while (!signal->asserted && stub_cond_wait_ms(ms, &deadline))
		;
	asserted = signal->asserted;
	pthread_mutex_unlock(&stub_lock);
	return asserted;
}

/* ---- monitors (recursive) ----------------------------------------------------------------- */

typedef struct stub_monitor {
	stub_obj obj;
	pthread_mutex_t mutex;
} stub_monitor;

static void monitor_destroy(stub_obj *obj)
{
	pthread_mutex_destroy(&((stub_monitor *)obj)->mutex);
}

STUB_EXPORT stub_monitor *pbMonitorCreate(void)
{
	stub_monitor *m = stub_new(sizeof(stub_monitor), STUB_SORT_MONITOR, monitor_destroy);
	pthread_mutexattr_t attr;
	pthread_mutexattr_init(&attr);
	pthread_mutexattr_settype(&attr, PTHREAD_MUTEX_RECURSIVE);
	pthread_mutex_init(&m->mutex, &attr);
	pthread_mutexattr_destroy(&attr);
	return m;
}

STUB_EXPORT void pbMonitorEnter(stub_monitor *m)
{
	pthread_mutex_lock(&m->mutex);
}

STUB_EXPORT void pbMonitorLeave(stub_monitor *m)
{
	pthread_mutex_unlock(&m->mutex);
}

/* ---- runtime ------------------------------------------------------------------------------ */

static int runtime_started;

/* Flag words, separated by spaces, commas, '|' or ';', case and '_'/'-' ignored; unknown words
 * are ignored. The bits are those of albetecStartupFlags. */
STUB_EXPORT int64_t pbRuntimeFlagsFromString(stub_string *s)
{
	static const struct { const char *name; int64_t bit; } flags[] = {
		{ "nodiagnostics", 1 }, { "exceptionhandler", 2 }, { "implicitmodulepath", 4 }
	};
	char *text = stub_string_utf8(s), word[64];
	int64_t mask = 0;
	size_t i, n = 0, f;
	for (i = 0;; i++) {
		char c = text[i];
		if (c == 0 || c == ' ' || c == ',' || c == '|' || c == ';' || c == '\t') {
			word[n] = 0;
			for (f = 0; n && f < sizeof flags / sizeof flags[0]; f++)
				if (strcmp(word, flags[f].name) == 0)
					mask |= flags[f].bit;
			n = 0;
			if (c == 0)
				break;
		} else if (c != '_' && c != '-' && n < sizeof word - 1) {
			word[n++] = (char)tolower((unsigned char)c);
		}
	}
	free(text);
	return mask;
}

STUB_EXPORT int32_t pbRuntimeTryLoadModulesCstr(const char *modules, int64_t length)
{
	(void)modules;
	(void)length;
	runtime_started = 1;
	return 1;
}

STUB_EXPORT void pbRuntimeShutdown(void)
{
	runtime_started = 0;
}

/* ---- thread encapsulation ------------------------------------------------------------------- */

static __thread int encapsulation_depth;

STUB_EXPORT int32_t pbThreadEncapsulated(void)
{
	return encapsulation_depth > 0;
}

STUB_EXPORT void pb___ThreadEncapsulateBegin(stub_obj *obj)
{
	(void)obj;
	encapsulation_depth++;
}

STUB_EXPORT void pb___ThreadEncapsulateEnd(void)
{
	if (encapsulation_depth > 0)
		encapsulation_depth--;
}

/* ---- IN addresses (4 bytes IPv4, 16 bytes IPv6) --------------------------------------------- */

typedef struct stub_in_address {
	stub_obj obj;
	int64_t length;
	uint8_t bytes[16];
} stub_in_address;

void *stub_in_address_new(const void *bytes, int64_t length)
{
	stub_in_address *a = stub_new(sizeof(stub_in_address), STUB_SORT_IN_ADDRESS, NULL);
	a->length = length;
	memcpy(a->bytes, bytes, (size_t)length);
	return a;
}

STUB_EXPORT int64_t inAddressLength(stub_in_address *a)
{
	return a->length;
}

STUB_EXPORT uint8_t *inAddressBacking(stub_in_address *a)
{
	return a->bytes;
}
