/*
 * config.c - the configuration part of the engine stand-in (stubs/albetec_native).
 *
 * This is NOT the native SIP telephony engine's configuration: it is a plain stand-in that keeps
 * the configuration objects the wrapper builds (configurations, endpoints, codecs, parameters)
 * and answers from them and from a small built-in catalogue:
 * - languages: 0 "en", 1 "de" (the ISO names are the same); an unknown language text gives -1,
 *   and a configuration, endpoint or codec of any other language number speaks English;
 * - endpoint types "SIP_TRUNK" (flags TLS and IPV6, country "DE") and "SIP_PHONE" (flag TLS,
 *   country "AT"); codec types "G711A" and "G711U"; an unknown type text gives -1;
 * - every endpoint has the parameters NETWORK_SIGNALLING_PORT (long 1-65535, default 5060),
 *   NETWORK_TRANSPORT (enum), NETWORK_KEEPALIVE_INTERVAL (double), SIP_DOMAIN, SIP_USER_AGENT
 *   (mandatory), SIP_REGISTRATION_ENABLED (bool) and SIP_VERSION (constant, hidden), in the groups
 *   NETWORK and SIP; every codec has CODEC_PACKET_TIME (long), CODEC_FMTP (string), CODEC_GAIN
 *   (double), CODEC_VAD_MODE (enum) and CODEC_COMFORT_NOISE (bool), in the groups CODEC and AUDIO.
 *   Each name is prefixed with ALBETEC_NATIVE_CONFIGURATION_PARAMETER_NAME_; the name number is
 *   the parameter's row in the catalogue below.
 *
 * Configuration file format (written by albetecNativeConfigurationWriteToFile, read back by
 * stub_config_read_stacks for albetecNativeSystemConfigLoadFile). Plain UTF-8 text, one item a line:
 *
 *   albetec-stub-configuration 1         first line, always
 *   endpoint <stack name>                starts an endpoint, in the order they were added
 *   type <endpoint type>                 e.g. SIP_TRUNK
 *   comment <text>
 *   enabled 0|1                          only enabled endpoints are stacks
 *   param <parameter name> <value>       one line per endpoint parameter
 *   codec <codec type>                   one line per codec, in preference order,
 *   codecparam <parameter name> <value>  followed by that codec's parameters
 *   end                                  ends the endpoint
 *
 * In names, comments and values a backslash is written "\\", a line feed "\n" and a carriage return
 * "\r". Empty lines and lines starting with '#' are skipped when read.
 */
#define _GNU_SOURCE
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <errno.h>

#include "stub.h"

/* ---- catalogue ---------------------------------------------------------------------------- */

typedef struct text { const char *en, *de; } text;

static const char *tx(int64_t language, text t)
{
	return language == 1 ? t.de : t.en;
}

enum { T_STRING = 0, T_LONG = 1, T_BOOL = 2, T_DOUBLE = 3, T_ENUM = 4 };
enum { P_UNSPECIFIED = 0, P_OPTIONAL = 1, P_MANDATORY = 2, P_CONSTANT = 3 };
enum { F_LOCAL = 1, F_GLOBAL = 2, F_HIDDEN = 4 };

typedef struct enum_def { const char *value; text friendly, description; } enum_def;

typedef struct param_def {
	const char *name;
	int type, presence, flags;
	const char *group;
	text friendly, description;
	const char *hint;
	int64_t imin, imax;
	double dmin, dmax;
	const char *def;
	const enum_def *enums;  /* ends with a NULL value */
} param_def;

#define NAME_PREFIX "ALBETEC_NATIVE_CONFIGURATION_PARAMETER_NAME_"

static const enum_def transports[] = {
	{ "UDP", { "UDP", "UDP" }, { "Signalling over UDP", "Signalisierung über UDP" } },
	{ "TCP", { "TCP", "TCP" }, { "Signalling over TCP", "Signalisierung über TCP" } },
	{ "TLS", { "TLS", "TLS" }, { "Encrypted signalling over TLS", "Verschlüsselte Signalisierung über TLS" } },
	{ NULL }
};

static const enum_def vad_modes[] = {
	{ "OFF", { "Off", "Aus" }, { "No voice activity detection", "Keine Spracherkennung" } },
	{ "NORMAL", { "Normal", "Normal" }, { "Detects silence cautiously", "Erkennt Stille vorsichtig" } },
	{ "AGGRESSIVE", { "Aggressive", "Aggressiv" }, { "Detects silence eagerly", "Erkennt Stille früh" } },
	{ NULL }
};

static const param_def params[] = {
	{ "NETWORK_SIGNALLING_PORT", T_LONG, P_MANDATORY, F_LOCAL, "NETWORK",
	  { "Signalling port", "Signalisierungsport" },
	  { "Local port for SIP signalling", "Lokaler Port für die SIP-Signalisierung" },
	  "port number, e.g. 5060", 1, 65535, 0, 0, "5060", NULL },
	{ "NETWORK_TRANSPORT", T_ENUM, P_MANDATORY, F_LOCAL, "NETWORK",
	  { "Transport", "Transport" },
	  { "Transport protocol for SIP signalling", "Transportprotokoll der SIP-Signalisierung" },
	  "UDP, TCP or TLS", 0, 0, 0, 0, "UDP", transports },
	{ "NETWORK_KEEPALIVE_INTERVAL", T_DOUBLE, P_OPTIONAL, F_GLOBAL, "NETWORK",
	  { "Keep-alive interval", "Keep-alive-Intervall" },
	  { "Seconds between keep-alive messages, 0 for none", "Sekunden zwischen Keep-alive-Nachrichten, 0 für keine" },
	  "seconds", 0, 0, 0.0, 3600.0, "30", NULL },
	{ "SIP_DOMAIN", T_STRING, P_OPTIONAL, F_LOCAL, "SIP",
	  { "Domain", "Domäne" },
	  { "SIP domain of the endpoint", "SIP-Domäne des Endpunkts" },
	  "host name or IP address", 0, 0, 0, 0, "", NULL },
	{ "SIP_USER_AGENT", T_STRING, P_MANDATORY, F_GLOBAL, "SIP",
	  { "User agent", "User-Agent" },
	  { "Text of the User-Agent header", "Text des User-Agent-Headers" },
	  "text", 0, 0, 0, 0, "albetec stand-in", NULL },
	{ "SIP_REGISTRATION_ENABLED", T_BOOL, P_OPTIONAL, F_LOCAL, "SIP",
	  { "Registration", "Registrierung" },
	  { "Whether the endpoint registers", "Ob sich der Endpunkt registriert" },
	  "true or false", 0, 0, 0, 0, "true", NULL },
	{ "SIP_VERSION", T_STRING, P_CONSTANT, F_HIDDEN, "SIP",
	  { "SIP version", "SIP-Version" },
	  { "Version of the SIP protocol", "Version des SIP-Protokolls" },
	  "", 0, 0, 0, 0, "2.0", NULL },
	{ "CODEC_PACKET_TIME", T_LONG, P_MANDATORY, F_LOCAL, "CODEC",
	  { "Packet time", "Paketdauer" },
	  { "Milliseconds of audio per packet", "Millisekunden Audio je Paket" },
	  "milliseconds, e.g. 20", 10, 60, 0, 0, "20", NULL },
	{ "CODEC_FMTP", T_STRING, P_OPTIONAL, F_LOCAL, "CODEC",
	  { "Format parameters", "Formatparameter" },
	  { "Extra fmtp text in SDP", "Zusätzlicher fmtp-Text im SDP" },
	  "text", 0, 0, 0, 0, "", NULL },
	{ "CODEC_GAIN", T_DOUBLE, P_OPTIONAL, F_LOCAL, "AUDIO",
	  { "Gain", "Verstärkung" },
	  { "Factor applied to the audio", "Faktor für das Audiosignal" },
	  "factor, e.g. 1.0", 0, 0, 0.0, 2.0, "1", NULL },
	{ "CODEC_VAD_MODE", T_ENUM, P_OPTIONAL, F_LOCAL, "AUDIO",
	  { "Voice activity detection", "Spracherkennung" },
	  { "How silence is detected", "Wie Stille erkannt wird" },
	  "OFF, NORMAL or AGGRESSIVE", 0, 0, 0, 0, "OFF", vad_modes },
	{ "CODEC_COMFORT_NOISE", T_BOOL, P_OPTIONAL, F_LOCAL, "AUDIO",
	  { "Comfort noise", "Komfortrauschen" },
	  { "Whether comfort noise is sent in silence", "Ob in Stille Komfortrauschen gesendet wird" },
	  "true or false", 0, 0, 0, 0, "false", NULL },
};
#define PARAM_COUNT ((int64_t)(sizeof params / sizeof params[0]))

static const int endpoint_params[] = { 0, 1, 2, 3, 4, 5, 6, -1 };
static const int codec_params[] = { 7, 8, 9, 10, 11, -1 };

typedef struct group_def { const char *name; text friendly, description; } group_def;

static const group_def endpoint_groups[] = {
	{ "NETWORK", { "Network", "Netzwerk" }, { "Network settings", "Netzwerkeinstellungen" } },
	{ "SIP", { "SIP", "SIP" }, { "SIP protocol settings", "Einstellungen des SIP-Protokolls" } },
	{ NULL }
};

static const group_def codec_groups[] = {
	{ "CODEC", { "Codec", "Codec" }, { "Packetization settings", "Einstellungen der Paketierung" } },
	{ "AUDIO", { "Audio", "Audio" }, { "Audio processing settings", "Einstellungen der Audioverarbeitung" } },
	{ NULL }
};

typedef struct flag_def { const char *name; int64_t bit; text friendly, description; } flag_def;

static const flag_def flags[] = {
	{ "TLS", 1, { "TLS", "TLS" }, { "Supports encrypted signalling over TLS", "Unterstützt verschlüsselte Signalisierung über TLS" } },
	{ "IPV6", 2, { "IPv6", "IPv6" }, { "Supports IPv6 networks", "Unterstützt IPv6-Netzwerke" } },
	{ NULL }
};

typedef struct type_def { const char *name; text friendly, description; int64_t flags; const char *country; const char *suffix; } type_def;

static const type_def endpoint_types[] = {
	{ "SIP_TRUNK", { "SIP trunk", "SIP-Trunk" },
	  { "Connection to the SIP trunk of a provider", "Verbindung zum SIP-Trunk eines Anbieters" }, 3, "DE", NULL },
	{ "SIP_PHONE", { "SIP phone", "SIP-Telefon" },
	  { "Registers like a SIP phone", "Registriert sich wie ein SIP-Telefon" }, 1, "AT", NULL },
	{ NULL }
};

static const type_def codec_types[] = {
	{ "G711A", { "G.711 A-law", "G.711 A-Law" },
	  { "ITU-T G.711 with A-law companding", "ITU-T G.711 mit A-Law-Kompandierung" }, 0, NULL, "(PCMA, 8 kHz)" },
	{ "G711U", { "G.711 u-law", "G.711 u-Law" },
	  { "ITU-T G.711 with u-law companding", "ITU-T G.711 mit u-Law-Kompandierung" }, 0, NULL, "(PCMU, 8 kHz)" },
	{ NULL }
};

static const char *const languages[] = { "en", "de", NULL };

/* ---- objects ------------------------------------------------------------------------------ */

typedef struct cfg_param {
	stub_obj obj;
	int def;
	int64_t language;
	char *value;
} cfg_param;

typedef struct cfg_codec {
	stub_obj obj;
	int type;
	int64_t language;
	stub_vector *params;
} cfg_codec;

typedef struct cfg_endpoint {
	stub_obj obj;
	int type;
	int64_t language;
	char *comment;
	int32_t enabled;
	stub_vector *params;
	stub_vector *codecs;
} cfg_endpoint;

typedef struct cfg_config {
	stub_obj obj;
	int64_t language;
	int64_t count;
	char **names;
	cfg_endpoint **endpoints;
} cfg_config;

static void param_destroy(stub_obj *o)
{
	free(((cfg_param *)o)->value);
}

static void codec_destroy(stub_obj *o)
{
	stub_release(((cfg_codec *)o)->params);
}

static void endpoint_destroy(stub_obj *o)
{
	cfg_endpoint *e = (cfg_endpoint *)o;
	free(e->comment);
	stub_release(e->params);
	stub_release(e->codecs);
}

static void config_destroy(stub_obj *o)
{
	cfg_config *c = (cfg_config *)o;
	for (int64_t i = 0; i < c->count; i++) {
		free(c->names[i]);
		stub_release(c->endpoints[i]);
	}
	free(c->names);
	free(c->endpoints);
}

static stub_vector *new_params(const int *list, int64_t language)
{
	stub_vector *v = stub_vector_new();
	for (; *list >= 0; list++) {
		cfg_param *p = stub_new(sizeof *p, STUB_SORT_CONFIGURATION_PARAMETER, param_destroy);
		p->def = *list;
		p->language = language;
		p->value = strdup(params[*list].def);
		stub_vector_push(v, p);
	}
	return v;
}

/* ---- helpers ------------------------------------------------------------------------------ */

static char *utf8(void *s)
{
	return stub_string_utf8((const stub_string *)s);
}

static int64_t out_string(void **out, const char *s)
{
	*out = stub_string_new(s);
	return 0;
}

/* Index of the named entry in a table whose rows start with a name, -1 if none. */
#define FIND(table, str) find_name(&(table)[0].name, sizeof (table)[0], (str))

static int64_t find_name(const char *const *first, size_t stride, void *str)
{
	char *s = utf8(str);
	int64_t found = -1;
	for (int64_t i = 0; *(const char *const *)((const char *)first + i * stride); i++)
		if (strcmp(*(const char *const *)((const char *)first + i * stride), s) == 0) {
			found = i;
			break;
		}
	free(s);
	return found;
}

static stub_vector *copy_vector(stub_vector *v)
{
	stub_vector *r = stub_vector_new();
	for (int64_t i = 0; i < v->length; i++) {
		stub_retain(v->items[i]);
		stub_vector_push(r, v->items[i]);
	}
	return r;
}

/* ---- languages ---------------------------------------------------------------------------- */

STUB_EXPORT int64_t albetecNativeConfigurationLanguages(stub_vector **out)
{
	*out = stub_vector_new();
	for (int i = 0; languages[i]; i++)
		stub_vector_push_string(*out, languages[i]);
	return 0;
}

/* The ISO name .NET CultureInfo takes for a language id ("en" -> "en"); unknown -> 5. */
STUB_EXPORT int64_t albetecNativeConfigurationLanguageIso(stub_string *id, stub_string **out)
{
	char *s = utf8(id);
	int64_t found = -1;
	for (int64_t i = 0; languages[i]; i++)
		if (strcmp(s, languages[i]) == 0)
			found = i;
	free(s);
	if (found < 0)
		return STUB_CFG_DOES_NOT_EXIST;
	return out_string((void **)out, languages[found]);
}

/* "en", "de" or an ISO culture name such as "de-DE" -> 0 or 1; anything else -> -1. */
STUB_EXPORT int64_t albetecNativeConfigurationLanguageFromString(stub_string *str)
{
	char *s = utf8(str);
	int64_t found = -1;
	for (int64_t i = 0; languages[i]; i++)
		if (strncasecmp(s, languages[i], 2) == 0 && (s[2] == 0 || s[2] == '-' || s[2] == '_'))
			found = i;
	free(s);
	return found;
}

/* ---- configuration ------------------------------------------------------------------------ */

STUB_EXPORT cfg_config *albetecNativeConfigurationCreate(int64_t language)
{
	cfg_config *c = stub_new(sizeof *c, STUB_SORT_CONFIGURATION, config_destroy);
	c->language = language;
	return c;
}

STUB_EXPORT int64_t albetecNativeConfigurationEndpointTypeFromString(stub_string *str)
{
	return FIND(endpoint_types, str);
}

STUB_EXPORT int64_t albetecNativeConfigurationCodecTypeFromString(stub_string *str)
{
	return FIND(codec_types, str);
}

static int64_t find_endpoint(cfg_config *c, stub_string *name)
{
	char *s = utf8(name);
	int64_t found = -1;
	for (int64_t i = 0; i < c->count; i++)
		if (strcmp(c->names[i], s) == 0)
			found = i;
	free(s);
	return found;
}

STUB_EXPORT int64_t albetecNativeConfigurationAddEndpoint(cfg_config *c, stub_string *name, cfg_endpoint *e)
{
	if (find_endpoint(c, name) >= 0)
		return STUB_CFG_DUPLICATE;
	c->names = realloc(c->names, (c->count + 1) * sizeof *c->names);
	c->endpoints = realloc(c->endpoints, (c->count + 1) * sizeof *c->endpoints);
	c->names[c->count] = utf8(name);
	stub_retain(e);
	c->endpoints[c->count++] = e;
	return 0;
}

STUB_EXPORT int64_t albetecNativeConfigurationRemoveEndpoint(cfg_config *c, stub_string *name)
{
	int64_t i = find_endpoint(c, name);
	if (i < 0)
		return STUB_CFG_DOES_NOT_EXIST;
	free(c->names[i]);
	stub_release(c->endpoints[i]);
	c->count--;
	memmove(c->names + i, c->names + i + 1, (c->count - i) * sizeof *c->names);
	memmove(c->endpoints + i, c->endpoints + i + 1, (c->count - i) * sizeof *c->endpoints);
	return 0;
}

/* The stack names the endpoints were added under, in that order. */
STUB_EXPORT int64_t albetecNativeConfigurationEndpoints(cfg_config *c, stub_vector **out)
{
	*out = stub_vector_new();
	for (int64_t i = 0; i < c->count; i++)
		stub_vector_push_string(*out, c->names[i]);
	return 0;
}

STUB_EXPORT int64_t albetecNativeConfigurationEndpointDescription(cfg_config *c, stub_string *type, stub_string **out)
{
	int64_t t = FIND(endpoint_types, type);
	return t < 0 ? STUB_CFG_DOES_NOT_EXIST : out_string((void **)out, tx(c->language, endpoint_types[t].description));
}

STUB_EXPORT int64_t albetecNativeConfigurationEndpointFriendly(cfg_config *c, stub_string *type, stub_string **out)
{
	int64_t t = FIND(endpoint_types, type);
	return t < 0 ? STUB_CFG_DOES_NOT_EXIST : out_string((void **)out, tx(c->language, endpoint_types[t].friendly));
}

STUB_EXPORT int64_t albetecNativeConfigurationEndpointFlags(cfg_config *c, stub_string *type, int64_t *out)
{
	(void)c;
	int64_t t = FIND(endpoint_types, type);
	if (t < 0)
		return STUB_CFG_DOES_NOT_EXIST;
	*out = endpoint_types[t].flags;
	return 0;
}

STUB_EXPORT int64_t albetecNativeConfigurationEndpointCountry(cfg_config *c, stub_string *type, stub_string **out)
{
	(void)c;
	int64_t t = FIND(endpoint_types, type);
	return t < 0 ? STUB_CFG_DOES_NOT_EXIST : out_string((void **)out, endpoint_types[t].country);
}

/* The names of the bits set, separated by ", " (e.g. "TLS, IPV6"); 0 gives "". */
STUB_EXPORT stub_string *albetecNativeConfigurationEndpointFlagsToString(int64_t mask)
{
	char buf[256] = "";
	for (int i = 0; flags[i].name; i++)
		if (mask & flags[i].bit) {
			if (buf[0])
				strcat(buf, ", ");
			strcat(buf, flags[i].name);
		}
	return stub_string_new(buf);
}

STUB_EXPORT int64_t albetecNativeConfigurationFlags(cfg_config *c, stub_vector **out)
{
	(void)c;
	*out = stub_vector_new();
	for (int i = 0; flags[i].name; i++)
		stub_vector_push_string(*out, flags[i].name);
	return 0;
}

STUB_EXPORT int64_t albetecNativeConfigurationFlagDescription(cfg_config *c, stub_string *flag, stub_string **out)
{
	int64_t f = FIND(flags, flag);
	return f < 0 ? STUB_CFG_DOES_NOT_EXIST : out_string((void **)out, tx(c->language, flags[f].description));
}

STUB_EXPORT int64_t albetecNativeConfigurationFlagFriendly(cfg_config *c, stub_string *flag, stub_string **out)
{
	int64_t f = FIND(flags, flag);
	return f < 0 ? STUB_CFG_DOES_NOT_EXIST : out_string((void **)out, tx(c->language, flags[f].friendly));
}

/* ---- endpoints ---------------------------------------------------------------------------- */

STUB_EXPORT int64_t albetecNativeConfigurationParameterSetValue(cfg_param *p, stub_string *value);

/* type, stack name (not kept: AddEndpoint names the endpoint), comment, language number,
 * signalling port (0 keeps the default 5060). */
STUB_EXPORT int64_t albetecNativeConfigurationEndpointCreate(int64_t type, stub_string *stack, stub_string *comment,
	int64_t language, int64_t port, cfg_endpoint **out)
{
	(void)stack;
	if (type < 0 || type >= (int64_t)(sizeof endpoint_types / sizeof endpoint_types[0]) - 1)
		return STUB_CFG_INVALID_ARGUMENT;
	cfg_endpoint *e = stub_new(sizeof *e, STUB_SORT_CONFIGURATION_ENDPOINT, endpoint_destroy);
	e->type = (int)type;
	e->language = language;
	e->comment = utf8(comment);
	e->enabled = 1;
	e->params = new_params(endpoint_params, language);
	e->codecs = stub_vector_new();
	if (port != 0) {
		char buf[32];
		snprintf(buf, sizeof buf, "%lld", (long long)port);
		stub_string *s = stub_string_new(buf);
		int64_t err = albetecNativeConfigurationParameterSetValue((cfg_param *)e->params->items[0], s);
		stub_release(s);
		if (err) {
			stub_release(e);
			return err;
		}
	}
	*out = e;
	return 0;
}

STUB_EXPORT int64_t albetecNativeConfigurationEndpointParameters(cfg_endpoint *e, stub_vector **out)
{
	*out = copy_vector(e->params);
	return 0;
}

STUB_EXPORT int64_t albetecNativeConfigurationEndpointCodecs(cfg_endpoint *e, stub_vector **out)
{
	*out = copy_vector(e->codecs);
	return 0;
}

static int64_t codec_index(cfg_endpoint *e, cfg_codec *codec)
{
	for (int64_t i = 0; i < e->codecs->length; i++)
		if (e->codecs->items[i] == (stub_obj *)codec)
			return i;
	return -1;
}

STUB_EXPORT int64_t albetecNativeConfigurationEndpointAddCodec(cfg_endpoint *e, cfg_codec *codec)
{
	if (codec_index(e, codec) >= 0)
		return STUB_CFG_DUPLICATE;
	stub_retain(codec);
	stub_vector_push(e->codecs, codec);
	return 0;
}

STUB_EXPORT int64_t albetecNativeConfigurationEndpointRemoveCodec(cfg_endpoint *e, cfg_codec *codec)
{
	int64_t i = codec_index(e, codec);
	if (i < 0)
		return STUB_CFG_DOES_NOT_EXIST;
	e->codecs->length--;
	memmove(e->codecs->items + i, e->codecs->items + i + 1, (e->codecs->length - i) * sizeof *e->codecs->items);
	stub_release(codec);
	return 0;
}

/* Moves the codec to position index (0 first) of the preference order. */
STUB_EXPORT int64_t albetecNativeConfigurationEndpointMoveCodec(cfg_endpoint *e, cfg_codec *codec, int64_t index)
{
	int64_t i = codec_index(e, codec);
	stub_obj **items = e->codecs->items;
	if (i < 0)
		return STUB_CFG_DOES_NOT_EXIST;
	if (index < 0 || index >= e->codecs->length)
		return STUB_CFG_INVALID_ARGUMENT;
	if (index < i)
		memmove(items + index + 1, items + index, (i - index) * sizeof *items);
	else
		memmove(items + i, items + i + 1, (index - i) * sizeof *items);
	items[index] = (stub_obj *)codec;
	return 0;
}

STUB_EXPORT int64_t albetecNativeConfigurationEndpointCodecDescription(cfg_endpoint *e, stub_string *type, stub_string **out)
{
	int64_t t = FIND(codec_types, type);
	return t < 0 ? STUB_CFG_DOES_NOT_EXIST : out_string((void **)out, tx(e->language, codec_types[t].description));
}

STUB_EXPORT int64_t albetecNativeConfigurationEndpointCodecFriendly(cfg_endpoint *e, stub_string *type, stub_string **out)
{
	int64_t t = FIND(codec_types, type);
	return t < 0 ? STUB_CFG_DOES_NOT_EXIST : out_string((void **)out, tx(e->language, codec_types[t].friendly));
}

STUB_EXPORT int64_t albetecNativeConfigurationEndpointComment(cfg_endpoint *e, stub_string **out)
{
	return out_string((void **)out, e->comment);
}

STUB_EXPORT int64_t albetecNativeConfigurationEndpointSetComment(cfg_endpoint *e, stub_string *comment)
{
	free(e->comment);
	e->comment = utf8(comment);
	return 0;
}

STUB_EXPORT int64_t albetecNativeConfigurationEndpointEnabled(cfg_endpoint *e, int32_t *out)
{
	*out = e->enabled;
	return 0;
}

STUB_EXPORT int64_t albetecNativeConfigurationEndpointSetEnabled(cfg_endpoint *e, int32_t enabled)
{
	e->enabled = enabled != 0;
	return 0;
}

/* ---- parameter groups (endpoints and codecs) ---------------------------------------------- */

static int64_t groups(const group_def *g, stub_vector **out)
{
	*out = stub_vector_new();
	for (; g->name; g++)
		stub_vector_push_string(*out, g->name);
	return 0;
}

static int64_t group_index(const group_def *g, stub_string *group, int64_t *out)
{
	char *s = utf8(group);
	int64_t found = -1;
	for (int64_t i = 0; g[i].name; i++)
		if (strcmp(g[i].name, s) == 0)
			found = i;
	free(s);
	if (found < 0)
		return STUB_CFG_DOES_NOT_EXIST;
	*out = found;
	return 0;
}

static int64_t group_text(const group_def *g, stub_string *group, int64_t language, int description, stub_string **out)
{
	int64_t i;
	int64_t err = group_index(g, group, &i);
	if (err)
		return err;
	return out_string((void **)out, tx(language, description ? g[i].description : g[i].friendly));
}

STUB_EXPORT int64_t albetecNativeConfigurationEndpointParameterGroups(cfg_endpoint *e, stub_vector **out)
{
	(void)e;
	return groups(endpoint_groups, out);
}

STUB_EXPORT int64_t albetecNativeConfigurationEndpointParameterGroupIndex(cfg_endpoint *e, stub_string *group, int64_t *out)
{
	(void)e;
	return group_index(endpoint_groups, group, out);
}

STUB_EXPORT int64_t albetecNativeConfigurationEndpointParameterGroupFriendly(cfg_endpoint *e, stub_string *group, stub_string **out)
{
	return group_text(endpoint_groups, group, e->language, 0, out);
}

STUB_EXPORT int64_t albetecNativeConfigurationEndpointParameterGroupDescription(cfg_endpoint *e, stub_string *group, stub_string **out)
{
	return group_text(endpoint_groups, group, e->language, 1, out);
}

STUB_EXPORT int64_t albetecNativeConfigurationCodecParameterGroups(cfg_codec *c, stub_vector **out)
{
	(void)c;
	return groups(codec_groups, out);
}

STUB_EXPORT int64_t albetecNativeConfigurationCodecParameterGroupIndex(cfg_codec *c, stub_string *group, int64_t *out)
{
	(void)c;
	return group_index(codec_groups, group, out);
}

STUB_EXPORT int64_t albetecNativeConfigurationCodecParameterGroupFriendly(cfg_codec *c, stub_string *group, stub_string **out)
{
	return group_text(codec_groups, group, c->language, 0, out);
}

STUB_EXPORT int64_t albetecNativeConfigurationCodecParameterGroupDescription(cfg_codec *c, stub_string *group, stub_string **out)
{
	return group_text(codec_groups, group, c->language, 1, out);
}

/* ---- codecs ------------------------------------------------------------------------------- */

STUB_EXPORT int64_t albetecNativeConfigurationCodecCreate(int64_t type, int64_t language, cfg_codec **out)
{
	if (type < 0 || type >= (int64_t)(sizeof codec_types / sizeof codec_types[0]) - 1)
		return STUB_CFG_INVALID_ARGUMENT;
	cfg_codec *c = stub_new(sizeof *c, STUB_SORT_CONFIGURATION_CODEC, codec_destroy);
	c->type = (int)type;
	c->language = language;
	c->params = new_params(codec_params, language);
	*out = c;
	return 0;
}

STUB_EXPORT int64_t albetecNativeConfigurationCodecParameters(cfg_codec *c, stub_vector **out)
{
	*out = copy_vector(c->params);
	return 0;
}

STUB_EXPORT int64_t albetecNativeConfigurationCodecFriendlySuffix(cfg_codec *c, stub_string **out)
{
	return out_string((void **)out, codec_types[c->type].suffix);
}

/* ---- parameters --------------------------------------------------------------------------- */

STUB_EXPORT cfg_param *albetecNativeConfigurationParameterFrom(stub_obj *o)
{
	return o && o->sort == STUB_SORT_CONFIGURATION_PARAMETER ? (cfg_param *)o : NULL;
}

/* The full name of a name number, e.g. ALBETEC_NATIVE_CONFIGURATION_PARAMETER_NAME_NETWORK_SIGNALLING_PORT
 * for 0; an unknown number gives "". */
STUB_EXPORT stub_string *albetecNativeConfigurationParameterNameToString(int64_t name)
{
	char buf[128] = "";
	if (name >= 0 && name < PARAM_COUNT)
		snprintf(buf, sizeof buf, NAME_PREFIX "%s", params[name].name);
	return stub_string_new(buf);
}

#define DEF(p) (&params[(p)->def])

STUB_EXPORT int64_t albetecNativeConfigurationParameterName(cfg_param *p, int64_t *out)
{
	*out = p->def;
	return 0;
}

STUB_EXPORT int64_t albetecNativeConfigurationParameterType(cfg_param *p, int64_t *out)
{
	*out = DEF(p)->type;
	return 0;
}

STUB_EXPORT int64_t albetecNativeConfigurationParameterPresence(cfg_param *p, int64_t *out)
{
	*out = DEF(p)->presence;
	return 0;
}

STUB_EXPORT int64_t albetecNativeConfigurationParameterFlags(cfg_param *p, int64_t *out)
{
	*out = DEF(p)->flags;
	return 0;
}

STUB_EXPORT int64_t albetecNativeConfigurationParameterGroup(cfg_param *p, stub_string **out)
{
	return out_string((void **)out, DEF(p)->group);
}

STUB_EXPORT int64_t albetecNativeConfigurationParameterGroupIndex(cfg_param *p, int64_t *out)
{
	stub_string *g = stub_string_new(DEF(p)->group);
	int64_t err = group_index(p->def < codec_params[0] ? endpoint_groups : codec_groups, g, out);
	stub_release(g);
	return err;
}

STUB_EXPORT int64_t albetecNativeConfigurationParameterFriendly(cfg_param *p, stub_string **out)
{
	return out_string((void **)out, tx(p->language, DEF(p)->friendly));
}

STUB_EXPORT int64_t albetecNativeConfigurationParameterDescription(cfg_param *p, stub_string **out)
{
	return out_string((void **)out, tx(p->language, DEF(p)->description));
}

STUB_EXPORT int64_t albetecNativeConfigurationParameterValueHint(cfg_param *p, stub_string **out)
{
	return out_string((void **)out, DEF(p)->hint);
}

/* Long and double: "min-max"; bool: "false|true"; enum: the values joined by "|"; string: "". */
STUB_EXPORT int64_t albetecNativeConfigurationParameterRange(cfg_param *p, stub_string **out)
{
	const param_def *d = DEF(p);
	char buf[256] = "";
	if (d->type == T_LONG)
		snprintf(buf, sizeof buf, "%lld-%lld", (long long)d->imin, (long long)d->imax);
	else if (d->type == T_DOUBLE)
		snprintf(buf, sizeof buf, "%g-%g", d->dmin, d->dmax);
	else if (d->type == T_BOOL)
		strcpy(buf, "false|true");
	else if (d->type == T_ENUM)
		for (const enum_def *e = d->enums; e->value; e++) {
			if (buf[0])
				strcat(buf, "|");
			strcat(buf, e->value);
		}
	return out_string((void **)out, buf);
}

STUB_EXPORT int64_t albetecNativeConfigurationParameterIntMin(cfg_param *p, int64_t *out)
{
	*out = DEF(p)->imin;
	return 0;
}

STUB_EXPORT int64_t albetecNativeConfigurationParameterIntMax(cfg_param *p, int64_t *out)
{
	*out = DEF(p)->imax;
	return 0;
}

STUB_EXPORT int64_t albetecNativeConfigurationParameterRealMin(cfg_param *p, double *out)
{
	*out = DEF(p)->dmin;
	return 0;
}

STUB_EXPORT int64_t albetecNativeConfigurationParameterRealMax(cfg_param *p, double *out)
{
	*out = DEF(p)->dmax;
	return 0;
}

STUB_EXPORT int64_t albetecNativeConfigurationParameterEnumValues(cfg_param *p, stub_vector **out)
{
	*out = stub_vector_new();
	for (const enum_def *e = DEF(p)->enums; e && e->value; e++)
		stub_vector_push_string(*out, e->value);
	return 0;
}

static const enum_def *find_enum(cfg_param *p, const char *s)
{
	for (const enum_def *e = DEF(p)->enums; e && e->value; e++)
		if (strcmp(e->value, s) == 0)
			return e;
	return NULL;
}

static int64_t enum_text(cfg_param *p, stub_string *value, int description, stub_string **out)
{
	char *s = utf8(value);
	const enum_def *e = find_enum(p, s);
	free(s);
	if (!e)
		return STUB_CFG_DOES_NOT_EXIST;
	return out_string((void **)out, tx(p->language, description ? e->description : e->friendly));
}

STUB_EXPORT int64_t albetecNativeConfigurationParameterEnumFriendly(cfg_param *p, stub_string *value, stub_string **out)
{
	return enum_text(p, value, 0, out);
}

STUB_EXPORT int64_t albetecNativeConfigurationParameterEnumDescription(cfg_param *p, stub_string *value, stub_string **out)
{
	return enum_text(p, value, 1, out);
}

STUB_EXPORT int64_t albetecNativeConfigurationParameterValue(cfg_param *p, stub_string **out)
{
	return out_string((void **)out, p->value);
}

STUB_EXPORT int64_t albetecNativeConfigurationParameterSetDefault(cfg_param *p)
{
	free(p->value);
	p->value = strdup(DEF(p)->def);
	return 0;
}

/* Checks the text against the parameter's type and range and keeps it (numbers and bools in their
 * plain form: "5060", "1.5", "true"). */
STUB_EXPORT int64_t albetecNativeConfigurationParameterSetValue(cfg_param *p, stub_string *value)
{
	const param_def *d = DEF(p);
	char *s = utf8(value), *end, buf[64];
	const char *keep = s;
	int64_t err = 0;
	if (d->presence == P_CONSTANT)
		err = STUB_CFG_PARAMETER_IS_CONST;
	else if (d->type == T_LONG) {
		errno = 0;
		long long v = strtoll(s, &end, 10);
		if (!*s || *end || errno)
			err = STUB_CFG_INVALID_PARAMETER_VALUE;
		else if (v < d->imin || v > d->imax)
			err = STUB_CFG_INVALID_PARAMETER_RANGE;
		snprintf(buf, sizeof buf, "%lld", v);
		keep = buf;
	} else if (d->type == T_DOUBLE) {
		double v = strtod(s, &end);
		if (!*s || *end || v != v)
			err = STUB_CFG_INVALID_PARAMETER_VALUE;
		else if (v < d->dmin || v > d->dmax)
			err = STUB_CFG_INVALID_PARAMETER_RANGE;
		snprintf(buf, sizeof buf, "%.15g", v);
		keep = buf;
	} else if (d->type == T_BOOL) {
		if (strcasecmp(s, "true") == 0 || strcmp(s, "1") == 0)
			keep = "true";
		else if (strcasecmp(s, "false") == 0 || strcmp(s, "0") == 0)
			keep = "false";
		else
			err = STUB_CFG_INVALID_PARAMETER_VALUE;
	} else if (d->type == T_ENUM && !find_enum(p, s))
		err = STUB_CFG_INVALID_PARAMETER_VALUE;
	if (!err) {
		free(p->value);
		p->value = strdup(keep);
	}
	free(s);
	return err;
}

STUB_EXPORT int64_t albetecNativeConfigurationParameterIntValue(cfg_param *p, int64_t *out)
{
	if (DEF(p)->type != T_LONG)
		return STUB_CFG_INVALID_PARAMETER_TYPE;
	*out = strtoll(p->value, NULL, 10);
	return 0;
}

STUB_EXPORT int64_t albetecNativeConfigurationParameterRealValue(cfg_param *p, double *out)
{
	if (DEF(p)->type != T_DOUBLE)
		return STUB_CFG_INVALID_PARAMETER_TYPE;
	*out = strtod(p->value, NULL);
	return 0;
}

STUB_EXPORT int64_t albetecNativeConfigurationParameterBoolValue(cfg_param *p, int32_t *out)
{
	if (DEF(p)->type != T_BOOL)
		return STUB_CFG_INVALID_PARAMETER_TYPE;
	*out = strcmp(p->value, "true") == 0;
	return 0;
}

/* ---- the file ----------------------------------------------------------------------------- */

static void put_escaped(FILE *f, const char *s)
{
	for (; *s; s++)
		if (*s == '\\')
			fputs("\\\\", f);
		else if (*s == '\n')
			fputs("\\n", f);
		else if (*s == '\r')
			fputs("\\r", f);
		else
			fputc(*s, f);
}

static void unescape(char *s)
{
	char *o = s;
	for (; *s; s++)
		if (*s == '\\' && s[1]) {
			s++;
			*o++ = *s == 'n' ? '\n' : *s == 'r' ? '\r' : *s;
		} else
			*o++ = *s;
	*o = 0;
}

/* The first mandatory parameter of v without a value, or NULL. */
static cfg_param *unset_param(stub_vector *v)
{
	for (int64_t i = 0; i < v->length; i++) {
		cfg_param *p = (cfg_param *)v->items[i];
		if (DEF(p)->presence == P_MANDATORY && !p->value[0])
			return p;
	}
	return NULL;
}

static void put_params(FILE *f, const char *keyword, stub_vector *v)
{
	for (int64_t i = 0; i < v->length; i++) {
		cfg_param *p = (cfg_param *)v->items[i];
		fprintf(f, "%s " NAME_PREFIX "%s ", keyword, DEF(p)->name);
		put_escaped(f, p->value);
		fputc('\n', f);
	}
}

/* A mandatory parameter without a value gives 9 ParameterNotSet with the stack, the codec (if the
 * parameter is a codec's) and the parameter name out; a path that can't be written gives 8 File. */
STUB_EXPORT int64_t albetecNativeConfigurationWriteToFile(cfg_config *c, stub_string *path,
	stub_string **badStack, cfg_codec **badCodec, stub_string **badParameter)
{
	for (int64_t i = 0; i < c->count; i++) {
		cfg_endpoint *e = c->endpoints[i];
		cfg_codec *codec = NULL;
		cfg_param *p = unset_param(e->params);
		for (int64_t j = 0; !p && j < e->codecs->length; j++) {
			codec = (cfg_codec *)e->codecs->items[j];
			p = unset_param(codec->params);
		}
		if (p) {
			if (badStack)
				*badStack = stub_string_new(c->names[i]);
			if (badCodec) {
				*badCodec = p->def >= codec_params[0] ? codec : NULL;
				stub_retain(*badCodec);
			}
			if (badParameter)
				*badParameter = albetecNativeConfigurationParameterNameToString(p->def);
			return STUB_CFG_PARAMETER_NOT_SET;
		}
	}
	char *name = utf8(path);
	FILE *f = fopen(name, "w");
	free(name);
	if (!f)
		return STUB_CFG_FILE;
	fputs("albetec-stub-configuration 1\n", f);
	for (int64_t i = 0; i < c->count; i++) {
		cfg_endpoint *e = c->endpoints[i];
		fputs("endpoint ", f);
		put_escaped(f, c->names[i]);
		fprintf(f, "\ntype %s\ncomment ", endpoint_types[e->type].name);
		put_escaped(f, e->comment);
		fprintf(f, "\nenabled %d\n", e->enabled ? 1 : 0);
		put_params(f, "param", e->params);
		for (int64_t j = 0; j < e->codecs->length; j++) {
			cfg_codec *codec = (cfg_codec *)e->codecs->items[j];
			fprintf(f, "codec %s\n", codec_types[codec->type].name);
			put_params(f, "codecparam", codec->params);
		}
		fputs("end\n", f);
	}
	return fclose(f) == 0 ? 0 : STUB_CFG_FILE;
}

int stub_config_read_stacks(const char *path, stub_stack_def **stacks, int64_t *count)
{
	FILE *f = fopen(path, "r");
	if (!f)
		return -1;
	char *line = NULL;
	size_t size = 0;
	int64_t n = 0, lines = 0;
	int result = 0, inside = 0, enabled = 1;
	stub_stack_def *list = NULL, cur = { NULL, NULL };
	while (result == 0 && getline(&line, &size, f) >= 0) {
		line[strcspn(line, "\r\n")] = 0;
		if (lines++ == 0) {
			if (strcmp(line, "albetec-stub-configuration 1") != 0)
				result = -2;
			continue;
		}
		if (!line[0] || line[0] == '#')
			continue;
		char *rest = strchr(line, ' ');
		if (rest)
			*rest++ = 0;
		else
			rest = line + strlen(line);
		unescape(rest);
		if (strcmp(line, "endpoint") == 0 && !inside && rest[0]) {
			inside = 1;
			enabled = 1;
			cur.name = strdup(rest);
			cur.comment = strdup("");
		} else if (strcmp(line, "comment") == 0 && inside) {
			free(cur.comment);
			cur.comment = strdup(rest);
		} else if (strcmp(line, "enabled") == 0 && inside && (strcmp(rest, "0") == 0 || strcmp(rest, "1") == 0)) {
			enabled = rest[0] == '1';
		} else if (strcmp(line, "end") == 0 && inside) {
			inside = 0;
			if (enabled) {
				list = realloc(list, (n + 1) * sizeof *list);
				list[n++] = cur;
			} else {
				free(cur.name);
				free(cur.comment);
			}
			cur.name = cur.comment = NULL;
		} else if (!inside || (strcmp(line, "type") && strcmp(line, "param") && strcmp(line, "codec") && strcmp(line, "codecparam")))
			result = -2;
	}
	if (lines == 0 || inside)
		result = -2;
	free(line);
	free(cur.name);
	free(cur.comment);
	fclose(f);
	if (result) {
		for (int64_t i = 0; i < n; i++) {
			free(list[i].name);
			free(list[i].comment);
		}
		free(list);
		return result;
	}
	*stacks = list;
	*count = n;
	return 0;
}
