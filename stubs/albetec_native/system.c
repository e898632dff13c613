/*
 * system.c - the system part of the engine stand-in (stubs/albetec_native).
 *
 * This is NOT the native SIP telephony engine, which can't be had here. It is a plain stand-in
 * that lets the albetec wrapper and albetec_in run: it keeps what it is told and answers from it,
 * moves no sound and speaks no SIP. This file holds the system functions:
 * - version check (major 2), its own version and product texts, one system id (this machine);
 * - licence: albetecNativeSystemLicenseLoadFile ALWAYS refuses with the licence error (19),
 *   whatever the file; nothing makes it accept, and the licence counters are all 0;
 * - tracing to a file (created or appended to, one line per event; empty path ends tracing);
 * - the stacks of the configuration file loaded (read by config.c), each with one registration
 *   named like the stack (state 1, not yet registered, until a test export sets another), the
 *   default stack, and the registration and call listen switches;
 * - the event queue: events are queued in order and albetecNativeSystemEventWait hands them out,
 *   or type 0 once its abort signal is asserted;
 * - the stand-in sound card's info, the bdsound ids, and the machine's own network interfaces.
 * Test exports (prefix albetecStubTest, for the tests only) set a registration's state and raise
 * "soundcards changed" / "network changed".
 */
#include "stub.h"

#include <arpa/inet.h>
#include <ifaddrs.h>
#include <net/if.h>
#include <netinet/in.h>
#include <pthread.h>
#include <stdarg.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/time.h>
#include <time.h>
#include <unistd.h>

static char *utf8(stub_string *s)
{
	return stub_string_utf8(s);
}

static void set_string(stub_string **out, const char *text)
{
	*out = stub_string_new(text);
}

/* ---- tracing -------------------------------------------------------------------------------- */

static pthread_mutex_t trace_lock = PTHREAD_MUTEX_INITIALIZER;
static FILE *trace_file;

void stub_trace(const char *fmt, ...)
{
	va_list ap;
	struct timeval tv;
	struct tm tm;
	char stamp[32];
	pthread_mutex_lock(&trace_lock);
	if (trace_file) {
		gettimeofday(&tv, NULL);
		localtime_r(&tv.tv_sec, &tm);
		strftime(stamp, sizeof stamp, "%Y-%m-%d %H:%M:%S", &tm);
		fprintf(trace_file, "%s.%03ld ", stamp, (long)(tv.tv_usec / 1000));
		va_start(ap, fmt);
		vfprintf(trace_file, fmt, ap);
		va_end(ap);
		fputc('\n', trace_file);
		fflush(trace_file);
	}
	pthread_mutex_unlock(&trace_lock);
}

STUB_EXPORT int64_t albetecNativeSystemSetTraceFile(stub_string *path)
{
	char *p = utf8(path);
	FILE *f = NULL;
	if (*p && !(f = fopen(p, "a"))) {
		free(p);
		return STUB_ERR_FILE_OPEN;
	}
	pthread_mutex_lock(&trace_lock);
	if (trace_file)
		fclose(trace_file);
	trace_file = f;
	pthread_mutex_unlock(&trace_lock);
	stub_trace("trace started: %s", p);
	free(p);
	return 0;
}

/* The flags are taken and not used: every event is traced. */
STUB_EXPORT int64_t albetecNativeSystemSetTraceFileWithFlags(stub_string *path, int32_t flags1, int32_t flags2)
{
	(void)flags1;
	(void)flags2;
	return albetecNativeSystemSetTraceFile(path);
}

/* ---- version, product, system ids, licence --------------------------------------------------- */

STUB_EXPORT int64_t albetecNativeSystemCheckVersion(int64_t major, int64_t minor, int64_t patch)
{
	stub_trace("check version %lld.%lld.%lld", (long long)major, (long long)minor, (long long)patch);
	return major == 2 ? 0 : STUB_ERR_VERSION_MISMATCH;
}

STUB_EXPORT int64_t albetecNativeSystemVersion(stub_string **out)
{
	set_string(out, "2.5.8");
	return 0;
}

STUB_EXPORT int64_t albetecNativeSystemProduct(stub_string **out)
{
	set_string(out, "albetec engine stand-in");
	return 0;
}

/* One system id: "host:" and this machine's host name. */
static void system_id(char *id, size_t size)
{
	char host[256] = "";
	gethostname(host, sizeof host - 1);
	snprintf(id, size, "host:%s", host);
}

STUB_EXPORT int64_t albetecNativeSystemSystemIds(stub_vector **out)
{
	char id[300];
	system_id(id, sizeof id);
	*out = stub_vector_new();
	stub_vector_push_string(*out, id);
	return 0;
}

STUB_EXPORT int64_t albetecNativeSystemSystemIdDescription(stub_string *id, stub_string **out)
{
	char mine[300], *p = utf8(id), text[400];
	system_id(mine, sizeof mine);
	if (strcmp(p, mine) != 0) {
		free(p);
		return STUB_ERR_INVALID_ARGUMENT;
	}
	snprintf(text, sizeof text, "host name of this machine (%s)", mine + 5);
	set_string(out, text);
	free(p);
	return 0;
}

STUB_EXPORT int64_t albetecNativeSystemLicenseLoadFile(stub_string *path)
{
	char *p = utf8(path);
	stub_trace("licence file refused: %s", p);
	free(p);
	return STUB_ERR_LICENSE;
}

STUB_EXPORT int64_t albetecNativeSystemLicenseSessionsTotal(int64_t *out) { *out = 0; return 0; }
STUB_EXPORT int64_t albetecNativeSystemLicenseSessionsUsed(int64_t *out) { *out = 0; return 0; }
STUB_EXPORT int64_t albetecNativeSystemLicenseAudioDeviceRxChannelsTotal(int64_t *out) { *out = 0; return 0; }
STUB_EXPORT int64_t albetecNativeSystemLicenseAudioDeviceRxChannelsUsed(int64_t *out) { *out = 0; return 0; }
STUB_EXPORT int64_t albetecNativeSystemLicenseAudioDeviceTxChannelsTotal(int64_t *out) { *out = 0; return 0; }
STUB_EXPORT int64_t albetecNativeSystemLicenseAudioDeviceTxChannelsUsed(int64_t *out) { *out = 0; return 0; }

/* ---- event queue -------------------------------------------------------------------------- */

typedef struct queued_event {
	int64_t type;
	void *obj;
	struct queued_event *next;
} queued_event;

static queued_event *queue_head, *queue_tail; /* under stub_lock */

void stub_event_post(int64_t type, void *obj)
{
	queued_event *e = calloc(1, sizeof *e);
	stub_retain(obj);
	e->type = type;
	e->obj = obj;
	pthread_mutex_lock(&stub_lock);
	if (queue_tail)
		queue_tail->next = e;
	else
		queue_head = e;
	queue_tail = e;
	pthread_cond_broadcast(&stub_cond);
	pthread_mutex_unlock(&stub_lock);
	stub_trace("event %lld queued", (long long)type);
}

/* Blocks until an event is queued (handed out in order, the object as one reference) or the
 * abort signal is asserted (type 0, object NULL). */
STUB_EXPORT int64_t albetecNativeSystemEventWait(int64_t *type, stub_obj **obj, void *abortSignal)
{
	queued_event *e = NULL;
	pthread_mutex_lock(&stub_lock);
	while (!(abortSignal && stub_signal_asserted(abortSignal)) && !(e = queue_head))
		pthread_cond_wait(&stub_cond, &stub_lock);
	if (e) {
		queue_head = e->next;
		if (!queue_head)
			queue_tail = NULL;
	}
	pthread_mutex_unlock(&stub_lock);
	*type = e ? e->type : 0;
	*obj = e ? e->obj : NULL;
	free(e);
	return 0;
}

/* Nothing of its own to end: the wrapper ends its event wait through its abort signal. */
STUB_EXPORT int64_t albetecNativeSystemSystemAbort(stub_string *reason)
{
	char *p = utf8(reason);
	stub_trace("system abort: %s", p);
	free(p);
	return 0;
}

/* ---- stacks and registrations --------------------------------------------------------------- */

typedef struct stack {
	char *name, *comment;
	int64_t state;      /* of its registration, named like the stack */
	int regListen, callListen;
} stack;

static stack *stacks;        /* under stub_lock */
static int64_t stack_count;
static int64_t default_stack;

/* Caller holds stub_lock. An empty or NULL name is the default stack. */
static stack *find_stack(const char *name)
{
	int64_t i;
	if (!name || !*name)
		return default_stack < stack_count ? &stacks[default_stack] : NULL;
	for (i = 0; i < stack_count; i++)
		if (strcmp(stacks[i].name, name) == 0)
			return &stacks[i];
	return NULL;
}

static stack *find_stack_of(stub_string *name)
{
	char *p = utf8(name);
	stack *s = find_stack(p);
	free(p);
	return s;
}

int stub_stack_exists(const char *name)
{
	int r;
	pthread_mutex_lock(&stub_lock);
	r = find_stack(name) != NULL;
	pthread_mutex_unlock(&stub_lock);
	return r;
}

int stub_stack_listens_calls(const char *name)
{
	stack *s;
	int r;
	pthread_mutex_lock(&stub_lock);
	s = find_stack(name);
	r = s && s->callListen;
	pthread_mutex_unlock(&stub_lock);
	return r;
}

char *stub_stack_resolve(const char *name)
{
	stack *s;
	char *r;
	pthread_mutex_lock(&stub_lock);
	s = find_stack(name);
	r = s ? strdup(s->name) : NULL;
	pthread_mutex_unlock(&stub_lock);
	return r;
}

static void drop_stacks(void)
{
	int64_t i;
	for (i = 0; i < stack_count; i++) {
		free(stacks[i].name);
		free(stacks[i].comment);
	}
	free(stacks);
	stacks = NULL;
	stack_count = 0;
	default_stack = 0;
}

STUB_EXPORT int64_t albetecNativeSystemConfigLoadFile(stub_string *path)
{
	char *p = utf8(path);
	stub_stack_def *defs = NULL;
	int64_t count = 0, i;
	int r = stub_config_read_stacks(p, &defs, &count);
	stub_trace("configuration load %s: %d, %lld stacks", p, r, (long long)count);
	free(p);
	if (r == -1)
		return STUB_ERR_FILE_OPEN;
	if (r != 0)
		return STUB_ERR_CONFIGURATION_PROBLEM;
	pthread_mutex_lock(&stub_lock);
	drop_stacks();
	stacks = calloc((size_t)count + 1, sizeof(stack));
	for (i = 0; i < count; i++) {
		stacks[i].name = defs[i].name;
		stacks[i].comment = defs[i].comment ? defs[i].comment : strdup("");
		stacks[i].state = 1;
	}
	stack_count = count;
	pthread_cond_broadcast(&stub_cond);
	pthread_mutex_unlock(&stub_lock);
	free(defs);
	return 0;
}

STUB_EXPORT int64_t albetecNativeSystemStacks(stub_vector **out)
{
	int64_t i;
	*out = stub_vector_new();
	pthread_mutex_lock(&stub_lock);
	for (i = 0; i < stack_count; i++)
		stub_vector_push_string(*out, stacks[i].name);
	pthread_mutex_unlock(&stub_lock);
	return 0;
}

STUB_EXPORT int64_t albetecNativeSystemStackComment(stub_string *name, stub_string **out)
{
	stack *s;
	pthread_mutex_lock(&stub_lock);
	if ((s = find_stack_of(name)))
		set_string(out, s->comment);
	pthread_mutex_unlock(&stub_lock);
	return s ? 0 : STUB_ERR_INVALID_STACK;
}

/* No stacks loaded: the default stack is the empty name. */
STUB_EXPORT int64_t albetecNativeSystemDefaultStack(stub_string **out)
{
	stack *s;
	pthread_mutex_lock(&stub_lock);
	s = find_stack(NULL);
	set_string(out, s ? s->name : "");
	pthread_mutex_unlock(&stub_lock);
	return 0;
}

STUB_EXPORT int64_t albetecNativeSystemSetDefaultStack(stub_string *name)
{
	stack *s;
	pthread_mutex_lock(&stub_lock);
	if ((s = find_stack_of(name)))
		default_stack = s - stacks;
	pthread_mutex_unlock(&stub_lock);
	return s ? 0 : STUB_ERR_INVALID_STACK;
}

STUB_EXPORT int64_t albetecNativeSystemNativeStackRegistration(stub_string *name, stub_string **out)
{
	stack *s;
	pthread_mutex_lock(&stub_lock);
	if ((s = find_stack_of(name)))
		set_string(out, s->name);
	pthread_mutex_unlock(&stub_lock);
	return s ? 0 : STUB_ERR_INVALID_STACK;
}

/* Registrations are named like their stacks. An unknown one is in state 0 (no object). */
STUB_EXPORT int64_t albetecNativeSystemRegistrationState(stub_string *registration, int64_t *state)
{
	stack *s;
	pthread_mutex_lock(&stub_lock);
	s = find_stack_of(registration);
	*state = s ? s->state : 0;
	pthread_mutex_unlock(&stub_lock);
	return 0;
}

/* Waits up to ms milliseconds for state 2 (registered); *active tells whether it came. */
STUB_EXPORT int64_t albetecNativeSystemRegistrationActiveWaitTimed(stub_string *registration, int64_t ms, int32_t *active)
{
	char *p = utf8(registration);
	struct timespec deadline;
	stack *s;
	stub_deadline(ms < 0 ? 0 : ms, &deadline);
	pthread_mutex_lock(&stub_lock);
	while ((s = find_stack(p)) && s->state != 2 && stub_cond_wait_ms(ms, &deadline))
		;
	s = find_stack(p);
	*active = s && s->state == 2;
	pthread_mutex_unlock(&stub_lock);
	free(p);
	return s ? 0 : STUB_ERR_INVALID_NAME;
}

STUB_EXPORT int64_t albetecNativeSystemSetRegistrationListen(stub_string *registration, int32_t listen)
{
	stack *s;
	pthread_mutex_lock(&stub_lock);
	if ((s = find_stack_of(registration)))
		s->regListen = listen != 0;
	pthread_mutex_unlock(&stub_lock);
	return s ? 0 : STUB_ERR_INVALID_NAME;
}

STUB_EXPORT int64_t albetecNativeSystemSetCallListen(stub_string *name, int32_t listen)
{
	stack *s;
	pthread_mutex_lock(&stub_lock);
	if ((s = find_stack_of(name)))
		s->callListen = listen != 0;
	pthread_mutex_unlock(&stub_lock);
	return s ? 0 : STUB_ERR_INVALID_STACK;
}

/* Registration-state event (type 10). */
typedef struct registration_event {
	stub_obj obj;
	int64_t state;
	stub_string *registration;
} registration_event;

static void registration_event_destroy(stub_obj *obj)
{
	stub_release(((registration_event *)obj)->registration);
}

STUB_EXPORT registration_event *albetecNativeSystemEventRegistrationStateFrom(stub_obj *obj)
{
	return obj && obj->sort == STUB_SORT_EVENT ? (registration_event *)obj : NULL;
}

STUB_EXPORT int64_t albetecNativeSystemEventRegistrationStateState(registration_event *e)
{
	return e->state;
}

STUB_EXPORT stub_string *albetecNativeSystemEventRegistrationStateRegistration(registration_event *e)
{
	return e->registration;
}

/* Test export: sets a registration's state, wakes its waiters, posts type 10 if it listens. */
STUB_EXPORT void albetecStubTestRegistrationState(const char *registration, int64_t state)
{
	stack *s;
	registration_event *e = NULL;
	pthread_mutex_lock(&stub_lock);
	if ((s = find_stack(registration))) {
		s->state = state;
		pthread_cond_broadcast(&stub_cond);
		stub_trace("registration %s state %lld", s->name, (long long)state);
		if (s->regListen) {
			e = stub_new(sizeof(registration_event), STUB_SORT_EVENT, registration_event_destroy);
			e->state = state;
			e->registration = stub_string_new(s->name);
		}
	}
	pthread_mutex_unlock(&stub_lock);
	if (!e)
		return;
	stub_event_post(STUB_EVENT_REGISTRATION_STATE, e);
	stub_release(e);
}

/* Test export: posts "soundcards changed" (15) or "network changed" (16). */
STUB_EXPORT void albetecStubTestRaise(int64_t eventType)
{
	if (eventType == STUB_EVENT_SOUNDCARDS_CHANGED || eventType == STUB_EVENT_NETWORK_CHANGED)
		stub_event_post(eventType, NULL);
}

/* Drops the stacks, their registrations and the queued events. */
STUB_EXPORT void albetecNativeSystemShutdown(void)
{
	queued_event *e, *next;
	pthread_mutex_lock(&stub_lock);
	drop_stacks();
	e = queue_head;
	queue_head = queue_tail = NULL;
	pthread_mutex_unlock(&stub_lock);
	for (; e; e = next) {
		next = e->next;
		stub_release(e->obj);
		free(e);
	}
	stub_trace("system shutdown");
}

/* ---- the stand-in sound card ---------------------------------------------------------------- */

typedef struct device_info {
	stub_obj obj;
	char *id, *name;
	char *channels[2][1]; /* [direction: 0 in, 1 out][index] */
	int64_t channelCount[2], samplerates, api, framework;
	int32_t channelMapSupported;
} device_info;

static void device_info_destroy(stub_obj *obj)
{
	device_info *d = (device_info *)obj;
	free(d->id);
	free(d->name);
	free(d->channels[0][0]);
	free(d->channels[1][0]);
}

STUB_EXPORT int64_t albetecNativeSystemAudioDeviceInfos(stub_vector **out)
{
	device_info *d = stub_new(sizeof(device_info), STUB_SORT_AUDIO_DEVICE_INFO, device_info_destroy);
	d->id = strdup(STUB_SOUNDCARD_ID);
	d->name = strdup(STUB_SOUNDCARD_NAME);
	d->channels[0][0] = strdup("in 1");
	d->channels[1][0] = strdup("out 1");
	d->channelCount[0] = d->channelCount[1] = 1;
	d->samplerates = 1 | 2 | 32; /* 8000, 16000, 48000 */
	d->api = 8;                  /* ALSA */
	d->framework = 0;
	d->channelMapSupported = 1;
	*out = stub_vector_new();
	stub_vector_push(*out, d);
	return 0;
}

STUB_EXPORT device_info *albetecNativeAudioDeviceInfoFrom(stub_obj *obj)
{
	return obj && obj->sort == STUB_SORT_AUDIO_DEVICE_INFO ? (device_info *)obj : NULL;
}

STUB_EXPORT int64_t albetecNativeAudioDeviceInfoId(device_info *d, stub_string **out)
{
	set_string(out, d->id);
	return 0;
}

STUB_EXPORT int64_t albetecNativeAudioDeviceInfoName(device_info *d, stub_string **out)
{
	set_string(out, d->name);
	return 0;
}

STUB_EXPORT int64_t albetecNativeAudioDeviceInfoChannels(device_info *d, int64_t direction, int64_t *out)
{
	if (direction != 0 && direction != 1)
		return STUB_ERR_INVALID_ARGUMENT;
	*out = d->channelCount[direction];
	return 0;
}

STUB_EXPORT int64_t albetecNativeAudioDeviceInfoChannelName(device_info *d, int64_t direction, int64_t index, stub_string **out)
{
	if ((direction != 0 && direction != 1) || index < 0 || index >= d->channelCount[direction])
		return STUB_ERR_INVALID_ARGUMENT;
	set_string(out, d->channels[direction][index]);
	return 0;
}

STUB_EXPORT int64_t albetecNativeAudioDeviceInfoSamplerates(device_info *d, int64_t *out)
{
	*out = d->samplerates;
	return 0;
}

STUB_EXPORT int64_t albetecNativeAudioDeviceInfoApi(device_info *d, int64_t *out)
{
	*out = d->api;
	return 0;
}

STUB_EXPORT int64_t albetecNativeAudioDeviceInfoFramework(device_info *d, int64_t *out)
{
	*out = d->framework;
	return 0;
}

STUB_EXPORT int64_t albetecNativeAudioDeviceInfoChannelMapSupported(device_info *d, int32_t *out)
{
	*out = d->channelMapSupported;
	return 0;
}

STUB_EXPORT int64_t albetecNativeSystemBdsoundAudioIds(stub_vector **playback, stub_vector **record)
{
	*playback = stub_vector_new();
	stub_vector_push_string(*playback, STUB_BDSOUND_PLAYBACK_ID);
	*record = stub_vector_new();
	stub_vector_push_string(*record, STUB_BDSOUND_RECORD_ID);
	return 0;
}

/* ---- network interfaces (the machine's own, from getifaddrs) ----------------------------------- */

typedef struct network_interface {
	stub_obj obj;
	char *name;
	int32_t loopback;
	stub_vector *addresses; /* IN addresses */
} network_interface;

static void network_interface_destroy(stub_obj *obj)
{
	network_interface *n = (network_interface *)obj;
	free(n->name);
	stub_release(n->addresses);
}

STUB_EXPORT int64_t albetecNativeSystemNetworkInterfaces(stub_vector **out)
{
	struct ifaddrs *list, *a;
	int64_t i;
	if (getifaddrs(&list) != 0)
		return STUB_ERR_ERROR;
	*out = stub_vector_new();
	for (a = list; a; a = a->ifa_next) {
		network_interface *n = NULL;
		for (i = 0; i < (*out)->length && !n; i++)
			if (strcmp(((network_interface *)(*out)->items[i])->name, a->ifa_name) == 0)
				n = (network_interface *)(*out)->items[i];
		if (!n) {
			n = stub_new(sizeof(network_interface), STUB_SORT_NETWORK_INTERFACE, network_interface_destroy);
			n->name = strdup(a->ifa_name);
			n->addresses = stub_vector_new();
			stub_vector_push(*out, n);
		}
		n->loopback |= (a->ifa_flags & IFF_LOOPBACK) != 0;
		if (a->ifa_addr && a->ifa_addr->sa_family == AF_INET)
			stub_vector_push(n->addresses, stub_in_address_new(&((struct sockaddr_in *)a->ifa_addr)->sin_addr, 4));
		else if (a->ifa_addr && a->ifa_addr->sa_family == AF_INET6)
			stub_vector_push(n->addresses, stub_in_address_new(&((struct sockaddr_in6 *)a->ifa_addr)->sin6_addr, 16));
	}
	freeifaddrs(list);
	return 0;
}

STUB_EXPORT network_interface *albetecNativeNetworkInterfaceFrom(stub_obj *obj)
{
	return obj && obj->sort == STUB_SORT_NETWORK_INTERFACE ? (network_interface *)obj : NULL;
}

STUB_EXPORT int64_t albetecNativeNetworkInterfaceIdentifier(network_interface *n, stub_string **out)
{
	set_string(out, n->name);
	return 0;
}

STUB_EXPORT int64_t albetecNativeNetworkInterfaceDisplayName(network_interface *n, stub_string **out)
{
	set_string(out, n->name);
	return 0;
}

STUB_EXPORT int64_t albetecNativeNetworkInterfaceLoopback(network_interface *n, int32_t *out)
{
	*out = n->loopback;
	return 0;
}

STUB_EXPORT int64_t albetecNativeNetworkInterfaceAdresses(network_interface *n, stub_vector **out)
{
	stub_retain(n->addresses);
	*out = n->addresses;
	return 0;
}
