/*
 * call.c - calls of the engine stand-in (see stub.h).
 *
 * A call keeps what it is told: stack, IRIs, names, state, listen mask, termination data, what it
 * sent (DTMF, SIP INFO). No SIP is spoken. Each state change, and each delivery made by a test
 * export, is an event of type 2-9 posted only where the call's listen mask has bit (1 << type).
 * Incoming calls come only from albetecStubTestIncomingCall.
 */
#include <pthread.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

#include "stub.h"

typedef struct stub_call {
	stub_obj obj;
	int incoming, privacy, held;
	int64_t state, listenMask, redirectionCount;
	char *stack, *localIri, *localName, *remoteIri, *remoteName;
	char *destination, *registration, *referIri, *headers;
	int64_t termStatus, termQ850, termLocation;
	char *termReason, *termQ850Text, *termRedirectionIri;
	int64_t srcSamplerate, srcChannels, sinkSamplerate, sinkChannels;
	void *source, *sink;
	char *sentDtmf, *infoMime;
	uint8_t *infoData;
	int64_t infoLength; /* -1: no SIP INFO sent */
} stub_call;

/* One object for the call events 2-9; each type uses the fields it needs. */
typedef struct stub_call_event {
	stub_obj obj;
	stub_call *call;
	int64_t value, count;
	stub_string *str, *mime;
	stub_buffer *data;
	int64_t media[6];
} stub_call_event;

static pthread_mutex_t calls_lock = PTHREAD_MUTEX_INITIALIZER;
static stub_call *last_call; /* retained */

#define CALL ((stub_call *)p0)

static char *dup_utf8(void *s)
{
	return stub_string_utf8((stub_string *)s);
}

/* Replaces *field by a copy of utf8 (NULL gives ""). */
static void set_str(char **field, const char *utf8)
{
	char *old = *field;
	*field = strdup(utf8 ? utf8 : "");
	free(old);
}

/* Replaces *field by the UTF-8 of a pb string. */
static void set_pb(char **field, void *s)
{
	char *old = *field;
	*field = dup_utf8(s);
	free(old);
}

/* Out-parameter: a new pb string of *field. */
static int64_t get_str(stub_call *call, char **field, void **out)
{
	pthread_mutex_lock(&calls_lock);
	*out = stub_string_new(*field);
	pthread_mutex_unlock(&calls_lock);
	(void)call;
	return 0;
}

static void call_destroy(stub_obj *obj)
{
	stub_call *c = (stub_call *)obj;
	free(c->stack); free(c->localIri); free(c->localName); free(c->remoteIri); free(c->remoteName);
	free(c->destination); free(c->registration); free(c->referIri); free(c->headers);
	free(c->termReason); free(c->termQ850Text); free(c->termRedirectionIri);
	free(c->sentDtmf); free(c->infoMime); free(c->infoData);
	stub_release(c->source);
	stub_release(c->sink);
}

static stub_call *call_new(char *stack, int incoming)
{
	stub_call *c = stub_new(sizeof(stub_call), STUB_SORT_CALL, call_destroy);
	c->incoming = incoming;
	c->stack = stack;
	c->localIri = strdup(""); c->localName = strdup(""); c->remoteIri = strdup(""); c->remoteName = strdup("");
	c->destination = strdup(""); c->registration = strdup(""); c->referIri = strdup(""); c->headers = strdup("");
	c->termReason = strdup(""); c->termQ850Text = strdup(""); c->termRedirectionIri = strdup("");
	c->sentDtmf = strdup(""); c->infoMime = strdup("");
	c->infoLength = -1;
	c->srcSamplerate = c->sinkSamplerate = 8000;
	c->srcChannels = c->sinkChannels = 1;
	pthread_mutex_lock(&calls_lock);
	stub_retain(c);
	stub_call *old = last_call;
	last_call = c;
	pthread_mutex_unlock(&calls_lock);
	stub_release(old);
	stub_trace("call created (%s, stack %s)", incoming ? "incoming" : "outgoing", stack);
	return c;
}

static void event_destroy(stub_obj *obj)
{
	stub_call_event *e = (stub_call_event *)obj;
	stub_release(e->call);
	stub_release(e->str);
	stub_release(e->mime);
	stub_release(e->data);
}

/* A new event object of the call, or NULL when the call's listen mask leaves the type out. */
static stub_call_event *event_new(stub_call *call, int64_t type)
{
	int64_t mask;
	pthread_mutex_lock(&calls_lock);
	mask = call->listenMask;
	pthread_mutex_unlock(&calls_lock);
	if (!(mask & ((int64_t)1 << type)))
		return NULL;
	stub_call_event *e = stub_new(sizeof(stub_call_event), STUB_SORT_EVENT, event_destroy);
	stub_retain(call);
	e->call = call;
	return e;
}

static void event_post(stub_call_event *e, int64_t type)
{
	if (!e)
		return;
	stub_event_post(type, e);
	stub_release(e);
}

static void set_state(stub_call *call, int64_t state)
{
	pthread_mutex_lock(&calls_lock);
	call->state = state;
	pthread_mutex_unlock(&calls_lock);
	stub_trace("call state %lld", (long long)state);
	stub_call_event *e = event_new(call, STUB_EVENT_CALL_STATE);
	if (e)
		e->value = state;
	event_post(e, STUB_EVENT_CALL_STATE);
}

/* Terminated with the data given (location 1 LocalApplication); a terminated call stays as it is. */
static int64_t terminate(stub_call *call, int64_t status, const char *reason, int64_t q850, const char *q850Text, const char *redirection)
{
	pthread_mutex_lock(&calls_lock);
	int done = call->state == 5;
	if (!done) {
		call->termStatus = status;
		call->termQ850 = q850;
		call->termLocation = 1;
		set_str(&call->termReason, reason);
		set_str(&call->termQ850Text, q850Text);
		set_str(&call->termRedirectionIri, redirection);
	}
	pthread_mutex_unlock(&calls_lock);
	if (!done)
		set_state(call, 5);
	return 0;
}

/* ---- creation ---------------------------------------------------------------------------- */

STUB_EXPORT int64_t albetecNative___CallCreateWithStack(void *p0, void **p1)
{
	char *name = dup_utf8(p0);
	char *stack = stub_stack_resolve(name);
	free(name);
	if (!stack)
		return STUB_ERR_INVALID_STACK;
	*p1 = call_new(stack, 0);
	return 0;
}

STUB_EXPORT int64_t albetecNative___CallCreate(void **p0)
{
	char *stack = stub_stack_resolve("");
	if (!stack)
		return STUB_ERR_INVALID_STACK;
	*p0 = call_new(stack, 0);
	return 0;
}

STUB_EXPORT void *albetecNativeCallFrom(void *p0)
{
	return p0 && ((stub_obj *)p0)->sort == STUB_SORT_CALL ? p0 : NULL;
}

STUB_EXPORT void albetecNativeCallHalt(void *p0)
{
	(void)p0;
}

STUB_EXPORT int64_t albetecNativeCallSetListenMask(void *p0, int64_t p1)
{
	pthread_mutex_lock(&calls_lock);
	CALL->listenMask = p1;
	pthread_mutex_unlock(&calls_lock);
	return 0;
}

/* ---- signalling -------------------------------------------------------------------------- */

STUB_EXPORT int64_t albetecNativeCallEstablish(void *p0, void *p1, void *p2)
{
	char *iri = dup_utf8(p1);
	if (!*iri) {
		free(iri);
		return STUB_ERR_INVALID_IRI;
	}
	pthread_mutex_lock(&calls_lock);
	free(CALL->destination);
	CALL->destination = iri;
	set_str(&CALL->remoteIri, iri);
	set_pb(&CALL->registration, p2);
	pthread_mutex_unlock(&calls_lock);
	stub_trace("call establish %s", iri);
	set_state(CALL, 1);
	return 0;
}

STUB_EXPORT int64_t albetecNativeCallAccept(void *p0)
{
	if (!CALL->incoming)
		return 7; /* InvalidCallDirection */
	set_state(CALL, 3);
	return 0;
}

STUB_EXPORT int64_t albetecNativeCallSetRinging(void *p0)
{
	set_state(CALL, 2);
	return 0;
}

STUB_EXPORT int64_t albetecNativeCallTerminate(void *p0)
{
	return terminate(CALL, 0, "", 0, "", "");
}

STUB_EXPORT int64_t albetecNativeCallTerminateWithReason(void *p0, int64_t p1, void *p2, int64_t p3, void *p4)
{
	char *reason = dup_utf8(p2), *text = dup_utf8(p4);
	terminate(CALL, p1, reason, p3, text, "");
	free(reason);
	free(text);
	return 0;
}

STUB_EXPORT int64_t albetecNativeCallRedirect(void *p0, void *p1)
{
	char *iri = dup_utf8(p1);
	terminate(CALL, 302, "Moved Temporarily", 0, "", iri);
	free(iri);
	return 0;
}

STUB_EXPORT int64_t albetecNativeCallReferToIri(void *p0, void *p1)
{
	pthread_mutex_lock(&calls_lock);
	set_pb(&CALL->referIri, p1);
	pthread_mutex_unlock(&calls_lock);
	return 0;
}

STUB_EXPORT int64_t albetecNativeCallRefer(void *p0, void *p1)
{
	pthread_mutex_lock(&calls_lock);
	set_str(&CALL->referIri, ((stub_call *)p1)->remoteIri);
	pthread_mutex_unlock(&calls_lock);
	return 0;
}

STUB_EXPORT int64_t albetecNativeCallSetPrivacy(void *p0)
{
	CALL->privacy = 1;
	return 0;
}

STUB_EXPORT int64_t albetecNativeCallAddInviteHeader(void *p0, void *p1, void *p2)
{
	char *name = dup_utf8(p1), *value = dup_utf8(p2);
	pthread_mutex_lock(&calls_lock);
	size_t n = strlen(CALL->headers);
	CALL->headers = realloc(CALL->headers, n + strlen(name) + strlen(value) + 4);
	sprintf(CALL->headers + n, "%s: %s\n", name, value);
	pthread_mutex_unlock(&calls_lock);
	free(name);
	free(value);
	return 0;
}

STUB_EXPORT int64_t albetecNativeCallSendDtmf(void *p0, void *p1)
{
	char *dtmf = dup_utf8(p1);
	pthread_mutex_lock(&calls_lock);
	size_t n = strlen(CALL->sentDtmf);
	CALL->sentDtmf = realloc(CALL->sentDtmf, n + strlen(dtmf) + 1);
	strcpy(CALL->sentDtmf + n, dtmf);
	pthread_mutex_unlock(&calls_lock);
	stub_trace("call sent DTMF %s", dtmf);
	free(dtmf);
	return 0;
}

STUB_EXPORT int64_t albetecNativeCallSendInfo2(void *p0, void *p1, void *p2, int64_t *p3, void **p4)
{
	stub_buffer *b = p2;
	pthread_mutex_lock(&calls_lock);
	set_pb(&CALL->infoMime, p1);
	free(CALL->infoData);
	CALL->infoLength = b ? b->length : 0;
	CALL->infoData = malloc(CALL->infoLength + 1);
	if (CALL->infoLength)
		memcpy(CALL->infoData, b->bytes, CALL->infoLength);
	pthread_mutex_unlock(&calls_lock);
	stub_trace("call sent SIP INFO");
	*p3 = 200;
	*p4 = stub_string_new("OK");
	return 0;
}

/* ---- data -------------------------------------------------------------------------------- */

STUB_EXPORT int64_t albetecNativeCallRedirectionCount(void *p0, int64_t *p1) { *p1 = CALL->redirectionCount; return 0; }
STUB_EXPORT int64_t albetecNativeCallMediaHeld(void *p0, int32_t *p1) { *p1 = CALL->held; return 0; }
STUB_EXPORT int64_t albetecNativeCallTerminationStatusCode(void *p0, int64_t *p1) { *p1 = CALL->termStatus; return 0; }
STUB_EXPORT int64_t albetecNativeCallTerminationQ850CauseValue(void *p0, int64_t *p1) { *p1 = CALL->termQ850; return 0; }
STUB_EXPORT int64_t albetecNativeCallTerminationLocation(void *p0, int64_t *p1) { *p1 = CALL->termLocation; return 0; }
STUB_EXPORT int64_t albetecNativeCallTerminationReasonPhrase(void *p0, void **p1) { return get_str(CALL, &CALL->termReason, p1); }
STUB_EXPORT int64_t albetecNativeCallTerminationQ850CauseText(void *p0, void **p1) { return get_str(CALL, &CALL->termQ850Text, p1); }
STUB_EXPORT int64_t albetecNativeCallTerminationRedirectionIri(void *p0, void **p1) { return get_str(CALL, &CALL->termRedirectionIri, p1); }
STUB_EXPORT int64_t albetecNativeCallStack(void *p0, void **p1) { return get_str(CALL, &CALL->stack, p1); }
STUB_EXPORT int64_t albetecNativeCallRemoteIri(void *p0, void **p1) { return get_str(CALL, &CALL->remoteIri, p1); }
STUB_EXPORT int64_t albetecNativeCallRemoteDisplayName(void *p0, void **p1) { return get_str(CALL, &CALL->remoteName, p1); }
STUB_EXPORT int64_t albetecNativeCallLocalIri(void *p0, void **p1) { return get_str(CALL, &CALL->localIri, p1); }
STUB_EXPORT int64_t albetecNativeCallLocalDisplayName(void *p0, void **p1) { return get_str(CALL, &CALL->localName, p1); }

STUB_EXPORT int64_t albetecNativeCallSetLocalIri(void *p0, void *p1)
{
	pthread_mutex_lock(&calls_lock);
	set_pb(&CALL->localIri, p1);
	pthread_mutex_unlock(&calls_lock);
	return 0;
}

STUB_EXPORT int64_t albetecNativeCallSetLocalDisplayName(void *p0, void *p1)
{
	pthread_mutex_lock(&calls_lock);
	set_pb(&CALL->localName, p1);
	pthread_mutex_unlock(&calls_lock);
	return 0;
}

/* No media flows: every counter is 0 (rxPackets, rxLost, txPackets, txLost). */
STUB_EXPORT int64_t albetecNativeCallMediaStatistics(void *p0, int64_t *p1, int64_t *p2, int64_t *p3, int64_t *p4)
{
	(void)p0;
	*p1 = *p2 = *p3 = *p4 = 0;
	return 0;
}

/* ---- audio ------------------------------------------------------------------------------- */

STUB_EXPORT int64_t albetecNativeCallInitAudioSourceSamplerate(void *p0, int64_t p1) { CALL->srcSamplerate = p1; return 0; }
STUB_EXPORT int64_t albetecNativeCallInitAudioSourceChannels(void *p0, int64_t p1) { CALL->srcChannels = p1; return 0; }
STUB_EXPORT int64_t albetecNativeCallInitAudioSinkSamplerate(void *p0, int64_t p1) { CALL->sinkSamplerate = p1; return 0; }
STUB_EXPORT int64_t albetecNativeCallInitAudioSinkChannels(void *p0, int64_t p1) { CALL->sinkChannels = p1; return 0; }

STUB_EXPORT int64_t albetecNativeCallAudioSource(void *p0, void **p1)
{
	pthread_mutex_lock(&calls_lock);
	if (!CALL->source)
		CALL->source = stub_audio_source_new(CALL->srcSamplerate, CALL->srcChannels);
	stub_retain(CALL->source);
	*p1 = CALL->source;
	pthread_mutex_unlock(&calls_lock);
	return 0;
}

STUB_EXPORT int64_t albetecNativeCallAudioSink(void *p0, void **p1)
{
	pthread_mutex_lock(&calls_lock);
	if (!CALL->sink)
		CALL->sink = stub_audio_sink_new(CALL->sinkSamplerate, CALL->sinkChannels);
	stub_retain(CALL->sink);
	*p1 = CALL->sink;
	pthread_mutex_unlock(&calls_lock);
	return 0;
}

/* ---- call events (types 2-9): From and getters lend ---------------------------------------- */

#define EV ((stub_call_event *)p0)

static void *event_from(void *p0)
{
	return p0 && ((stub_obj *)p0)->sort == STUB_SORT_EVENT ? p0 : NULL;
}

STUB_EXPORT void *albetecNativeSystemEventCallStateFrom(void *p0) { return event_from(p0); }
STUB_EXPORT void *albetecNativeSystemEventCallStateCall(void *p0) { return EV->call; }
STUB_EXPORT int64_t albetecNativeSystemEventCallStateState(void *p0) { return EV->value; }

STUB_EXPORT void *albetecNativeSystemEventRemoteIriFrom(void *p0) { return event_from(p0); }
STUB_EXPORT void *albetecNativeSystemEventRemoteIriCall(void *p0) { return EV->call; }
STUB_EXPORT void *albetecNativeSystemEventRemoteIriIri(void *p0) { return EV->str; }

STUB_EXPORT void *albetecNativeSystemEventRemoteDisplayNameFrom(void *p0) { return event_from(p0); }
STUB_EXPORT void *albetecNativeSystemEventRemoteDisplayNameCall(void *p0) { return EV->call; }
STUB_EXPORT void *albetecNativeSystemEventRemoteDisplayNameName(void *p0) { return EV->str; }

STUB_EXPORT void *albetecNativeSystemEventDtmfFrom(void *p0) { return event_from(p0); }
STUB_EXPORT void *albetecNativeSystemEventDtmfCall(void *p0) { return EV->call; }
STUB_EXPORT void *albetecNativeSystemEventDtmfDtmf(void *p0) { return EV->str; }

STUB_EXPORT void *albetecNativeSystemEventSipInfoFrom(void *p0) { return event_from(p0); }
STUB_EXPORT void *albetecNativeSystemEventSipInfoCall(void *p0) { return EV->call; }
STUB_EXPORT void *albetecNativeSystemEventSipInfoMimeType(void *p0) { return EV->mime; }
STUB_EXPORT void *albetecNativeSystemEventSipInfoData(void *p0) { return EV->data; }

STUB_EXPORT void *albetecNativeSystemEventHoldStateFrom(void *p0) { return event_from(p0); }
STUB_EXPORT void *albetecNativeSystemEventHoldStateCall(void *p0) { return EV->call; }
STUB_EXPORT int32_t albetecNativeSystemEventHoldStateState(void *p0) { return (int32_t)EV->value; }

STUB_EXPORT void *albetecNativeSystemEventRedirectionFrom(void *p0) { return event_from(p0); }
STUB_EXPORT void *albetecNativeSystemEventRedirectionCall(void *p0) { return EV->call; }
STUB_EXPORT void *albetecNativeSystemEventRedirectionIri(void *p0) { return EV->str; }
STUB_EXPORT int64_t albetecNativeSystemEventRedirectionCount(void *p0) { return EV->count; }

STUB_EXPORT void *albetecNativeSystemEventMediaChangeFrom(void *p0) { return event_from(p0); }
STUB_EXPORT void *albetecNativeSystemEventMediaChangeCall(void *p0) { return EV->call; }
STUB_EXPORT int64_t albetecNativeSystemEventMediaChangeRxCodec(void *p0) { return EV->media[0]; }
STUB_EXPORT int64_t albetecNativeSystemEventMediaChangeRxChannels(void *p0) { return EV->media[1]; }
STUB_EXPORT int64_t albetecNativeSystemEventMediaChangeRxSamplerate(void *p0) { return EV->media[2]; }
STUB_EXPORT int64_t albetecNativeSystemEventMediaChangeTxCodec(void *p0) { return EV->media[3]; }
STUB_EXPORT int64_t albetecNativeSystemEventMediaChangeTxChannels(void *p0) { return EV->media[4]; }
STUB_EXPORT int64_t albetecNativeSystemEventMediaChangeTxSamplerate(void *p0) { return EV->media[5]; }

/* ---- test exports (only tests call them) -------------------------------------------------- */

STUB_EXPORT void *albetecStubTestIncomingCall(const char *stack, const char *remoteIri, const char *displayName)
{
	if (!stub_stack_listens_calls(stack))
		return NULL;
	char *name = stub_stack_resolve(stack);
	if (!name)
		return NULL;
	stub_call *c = call_new(name, 1);
	set_str(&c->remoteIri, remoteIri);
	set_str(&c->remoteName, displayName);
	stub_event_post(STUB_EVENT_INCOMING_CALL, c);
	stub_release(c); /* last_call keeps it */
	return c;
}

STUB_EXPORT void *albetecStubTestLastCall(void)
{
	pthread_mutex_lock(&calls_lock);
	void *c = last_call;
	pthread_mutex_unlock(&calls_lock);
	return c;
}

STUB_EXPORT void albetecStubTestCallState(void *call, int64_t state)
{
	set_state(call, state);
}

STUB_EXPORT void albetecStubTestCallRemoteIri(void *call, const char *iri)
{
	pthread_mutex_lock(&calls_lock);
	set_str(&((stub_call *)call)->remoteIri, iri);
	pthread_mutex_unlock(&calls_lock);
	stub_call_event *e = event_new(call, STUB_EVENT_REMOTE_IRI);
	if (e)
		e->str = stub_string_new(iri);
	event_post(e, STUB_EVENT_REMOTE_IRI);
}

STUB_EXPORT void albetecStubTestCallRemoteDisplayName(void *call, const char *name)
{
	pthread_mutex_lock(&calls_lock);
	set_str(&((stub_call *)call)->remoteName, name);
	pthread_mutex_unlock(&calls_lock);
	stub_call_event *e = event_new(call, STUB_EVENT_REMOTE_DISPLAY_NAME);
	if (e)
		e->str = stub_string_new(name);
	event_post(e, STUB_EVENT_REMOTE_DISPLAY_NAME);
}

STUB_EXPORT void albetecStubTestCallDtmf(void *call, const char *dtmf)
{
	stub_call_event *e = event_new(call, STUB_EVENT_DTMF);
	if (e)
		e->str = stub_string_new(dtmf);
	event_post(e, STUB_EVENT_DTMF);
}

STUB_EXPORT void albetecStubTestCallSipInfo(void *call, const char *mimeType, const uint8_t *data, int64_t length)
{
	stub_call_event *e = event_new(call, STUB_EVENT_SIP_INFO);
	if (e) {
		e->mime = stub_string_new(mimeType);
		e->data = stub_buffer_new(data, length);
	}
	event_post(e, STUB_EVENT_SIP_INFO);
}

STUB_EXPORT void albetecStubTestCallHold(void *call, int32_t held)
{
	((stub_call *)call)->held = held;
	stub_call_event *e = event_new(call, STUB_EVENT_HOLD_STATE);
	if (e)
		e->value = held;
	event_post(e, STUB_EVENT_HOLD_STATE);
}

STUB_EXPORT void albetecStubTestCallRedirection(void *call, const char *iri, int64_t count)
{
	((stub_call *)call)->redirectionCount = count;
	stub_call_event *e = event_new(call, STUB_EVENT_REDIRECTION);
	if (e) {
		e->str = stub_string_new(iri);
		e->count = count;
	}
	event_post(e, STUB_EVENT_REDIRECTION);
}

STUB_EXPORT void albetecStubTestCallMediaChange(void *call, int64_t rxCodec, int64_t rxChannels, int64_t rxSamplerate, int64_t txCodec, int64_t txChannels, int64_t txSamplerate)
{
	stub_call_event *e = event_new(call, STUB_EVENT_MEDIA_CHANGE);
	if (e) {
		e->media[0] = rxCodec; e->media[1] = rxChannels; e->media[2] = rxSamplerate;
		e->media[3] = txCodec; e->media[4] = txChannels; e->media[5] = txSamplerate;
	}
	event_post(e, STUB_EVENT_MEDIA_CHANGE);
}

/* All DTMF sent so far, NUL-terminated in out (cut to size); returns the length written. */
STUB_EXPORT int64_t albetecStubTestCallSentDtmf(void *call, char *out, int64_t size)
{
	if (size <= 0)
		return 0;
	pthread_mutex_lock(&calls_lock);
	int64_t n = strlen(((stub_call *)call)->sentDtmf);
	if (n > size - 1)
		n = size - 1;
	memcpy(out, ((stub_call *)call)->sentDtmf, n);
	out[n] = 0;
	pthread_mutex_unlock(&calls_lock);
	return n;
}

/* The last SIP INFO sent: mime type (NUL-terminated, cut to mimeSize) and data (cut to dataSize);
 * returns the data length, -1 if none was sent. */
STUB_EXPORT int64_t albetecStubTestCallSentSipInfo(void *call, char *mimeOut, int64_t mimeSize, uint8_t *dataOut, int64_t dataSize)
{
	stub_call *c = call;
	pthread_mutex_lock(&calls_lock);
	int64_t length = c->infoLength;
	if (length >= 0) {
		if (mimeSize > 0) {
			int64_t n = strlen(c->infoMime);
			if (n > mimeSize - 1)
				n = mimeSize - 1;
			memcpy(mimeOut, c->infoMime, n);
			mimeOut[n] = 0;
		}
		if (dataSize > 0)
			memcpy(dataOut, c->infoData, length < dataSize ? length : dataSize);
	}
	pthread_mutex_unlock(&calls_lock);
	return length;
}
