/*
 * Stand-in for wsnslib.dll, the native net-send library that WsNetSend.cs wraps: every export
 * it imports. Messages travel as UDP datagrams on the loopback address, sent to the loopback
 * broadcast address 127.255.255.255 on the port of WSNS_PORT (default 6161), so every process
 * on this machine with an active listener receives them. A unicast listener answers to the names
 * it holds and acknowledges each message to the sender; a broadcast listener takes every
 * broadcast message.
 */
#include <arpa/inet.h>
#include <errno.h>
#include <poll.h>
#include <pthread.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <sys/socket.h>
#include <sys/time.h>
#include <time.h>
#include <unistd.h>

#define WSNS_RESULT_SUCCESS 0
#define WSNS_RESULT_NOTINITIALIZED 1
#define WSNS_RESULT_ALREADYINITIALIZED 2
#define WSNS_RESULT_SENDUNKNOWNERROR 101
#define WSNS_RESULT_SENDRECIPIENTNOTFOUND 102
#define WSNS_RESULT_SENDTRANSMISSIONERROR 103
#define WSNS_RESULT_SENDNOINTERFACEAVAIL 104
#define WSNS_STATE_INACTIVE 2
#define WSNS_STATE_ACTIVE 4

#define DEFAULT_PORT 6161
#define MAX_NAMES 32
#define MAX_DATAGRAM 4096

typedef void (*callback_new_msg)(const char *from, const char *to, const char *msg);

typedef struct {
	char kind; /* 'U' unicast, 'B' broadcast */
	int initialized, active;
	char names[MAX_NAMES][64];
	int nnames;
	callback_new_msg callback;
	int sock;
	volatile int stop;
	pthread_t thread;
	pthread_mutex_t lock;
} module;

static module unicast = { 'U', 0, 0, { { 0 } }, 0, NULL, -1, 0, 0, PTHREAD_MUTEX_INITIALIZER };
static module broadcast = { 'B', 0, 0, { { 0 } }, 0, NULL, -1, 0, 0, PTHREAD_MUTEX_INITIALIZER };
static int send_timeout_ms = 2000;

static struct sockaddr_in group_address(void)
{
	struct sockaddr_in a;
	const char *port = getenv("WSNS_PORT");
	memset(&a, 0, sizeof(a));
	a.sin_family = AF_INET;
	a.sin_port = htons(port && atoi(port) > 0 ? atoi(port) : DEFAULT_PORT);
	a.sin_addr.s_addr = htonl(0x7FFFFFFF); /* 127.255.255.255 */
	return a;
}

static int holds_name(module *m, const char *name)
{
	int i, found = 0;
	pthread_mutex_lock(&m->lock);
	for (i = 0; i < m->nnames && !found; i++)
		found = strcasecmp(m->names[i], name) == 0;
	pthread_mutex_unlock(&m->lock);
	return found;
}

/* A datagram: kind, id, from, to and message, each NUL-terminated. */
static int split(char *buf, int len, char *field[5])
{
	int n = 0, i = 0;
	while (n < 5 && i < len) {
		field[n++] = buf + i;
		i += (int)strnlen(buf + i, len - i) + 1;
	}
	return n == 5 && i <= len;
}

static void *listen_thread(void *arg)
{
	module *m = arg;
	char buf[MAX_DATAGRAM + 1];
	struct pollfd p = { m->sock, POLLIN, 0 };
	while (!m->stop) {
		struct sockaddr_in from;
		socklen_t fromlen = sizeof(from);
		char *field[5];
		callback_new_msg cb;
		int len;
		if (poll(&p, 1, 100) <= 0)
			continue;
		len = (int)recvfrom(m->sock, buf, MAX_DATAGRAM, 0, (struct sockaddr *)&from, &fromlen);
		if (len <= 0)
			continue;
		buf[len] = 0;
		if (!split(buf, len, field) || field[0][0] != m->kind)
			continue;
		if (m->kind == 'U') {
			char ack[80];
			int n;
			if (!holds_name(m, field[3]))
				continue;
			n = snprintf(ack, sizeof(ack), "A%c%s", 0, field[1]) + 1;
			sendto(m->sock, ack, n, 0, (struct sockaddr *)&from, fromlen);
		}
		pthread_mutex_lock(&m->lock);
		cb = m->callback;
		pthread_mutex_unlock(&m->lock);
		if (cb)
			cb(field[2], field[3], field[4]);
	}
	return NULL;
}

static int initialize(module *m)
{
	if (m->initialized)
		return WSNS_RESULT_ALREADYINITIALIZED;
	m->initialized = 1;
	return WSNS_RESULT_SUCCESS;
}

static int activate(module *m)
{
	struct sockaddr_in a = group_address();
	int one = 1;
	if (!m->initialized)
		return WSNS_RESULT_NOTINITIALIZED;
	if (m->active)
		return WSNS_RESULT_SUCCESS;
	m->sock = socket(AF_INET, SOCK_DGRAM, 0);
	if (m->sock < 0)
		return WSNS_RESULT_SENDNOINTERFACEAVAIL;
	setsockopt(m->sock, SOL_SOCKET, SO_REUSEADDR, &one, sizeof(one));
	if (bind(m->sock, (struct sockaddr *)&a, sizeof(a)) != 0) {
		close(m->sock);
		return WSNS_RESULT_SENDNOINTERFACEAVAIL;
	}
	m->stop = 0;
	if (pthread_create(&m->thread, NULL, listen_thread, m) != 0) {
		close(m->sock);
		return WSNS_RESULT_SENDUNKNOWNERROR;
	}
	m->active = 1;
	return WSNS_RESULT_SUCCESS;
}

static int deactivate(module *m)
{
	if (!m->initialized)
		return WSNS_RESULT_NOTINITIALIZED;
	if (m->active) {
		m->stop = 1;
		pthread_join(m->thread, NULL);
		close(m->sock);
		m->active = 0;
	}
	return WSNS_RESULT_SUCCESS;
}

static int finalize(module *m)
{
	if (!m->initialized)
		return WSNS_RESULT_NOTINITIALIZED;
	deactivate(m);
	m->nnames = 0;
	m->callback = NULL;
	m->initialized = 0;
	return WSNS_RESULT_SUCCESS;
}

static int set_callback(module *m, callback_new_msg cb)
{
	if (!m->initialized)
		return WSNS_RESULT_NOTINITIALIZED;
	pthread_mutex_lock(&m->lock);
	m->callback = cb;
	pthread_mutex_unlock(&m->lock);
	return WSNS_RESULT_SUCCESS;
}

/* Sends from this machine's host name; a unicast waits for the holder of the name to answer. */
static int send_msg(module *m, const char *to, const char *msg)
{
	struct sockaddr_in a = group_address();
	char buf[MAX_DATAGRAM], host[64] = "localhost", id[32];
	int s, one = 1, len, rc = WSNS_RESULT_SUCCESS;
	static unsigned counter;
	struct timeval start, now;
	if (!m->initialized)
		return WSNS_RESULT_NOTINITIALIZED;
	gethostname(host, sizeof(host) - 1);
	snprintf(id, sizeof(id), "%d-%u", (int)getpid(), __sync_add_and_fetch(&counter, 1));
	len = snprintf(buf, sizeof(buf), "%c%c%s%c%s%c%s%c%s", m->kind, 0, id, 0, host, 0, to ? to : "", 0, msg ? msg : "") + 1;
	if (len > (int)sizeof(buf))
		return WSNS_RESULT_SENDTRANSMISSIONERROR;
	if ((s = socket(AF_INET, SOCK_DGRAM, 0)) < 0)
		return WSNS_RESULT_SENDTRANSMISSIONERROR;
	setsockopt(s, SOL_SOCKET, SO_BROADCAST, &one, sizeof(one));
	if (sendto(s, buf, len, 0, (struct sockaddr *)&a, sizeof(a)) != len)
		rc = WSNS_RESULT_SENDTRANSMISSIONERROR;
	else if (m->kind == 'U') {
		struct pollfd p = { s, POLLIN, 0 };
		int left = send_timeout_ms;
		rc = WSNS_RESULT_SENDRECIPIENTNOTFOUND;
		gettimeofday(&start, NULL);
		while (left > 0 && poll(&p, 1, left) > 0) {
			char ack[80];
			int n = (int)recv(s, ack, sizeof(ack) - 1, 0);
			if (n > 2 && ack[0] == 'A' && (ack[n] = 0, strcmp(ack + 2, id) == 0)) {
				rc = WSNS_RESULT_SUCCESS;
				break;
			}
			gettimeofday(&now, NULL);
			left = send_timeout_ms - (int)((now.tv_sec - start.tv_sec) * 1000 + (now.tv_usec - start.tv_usec) / 1000);
		}
	}
	close(s);
	return rc;
}

/* ---- unicast ---- */

int NetsendUnicastInitialize(void) { return initialize(&unicast); }
int NetsendUnicastFinalize(void) { return finalize(&unicast); }
int NetsendUnicastActivate(void) { return activate(&unicast); }
int NetsendUnicastDeactivate(void) { return deactivate(&unicast); }
int NetsendUnicastSetOnNewMsg(callback_new_msg cb) { return set_callback(&unicast, cb); }
int NetsendUnicastSendMsg(const char *addr, const char *msg) { return send_msg(&unicast, addr, msg); }

/* The signature picks an adapter: here there is only the loopback one. */
int NetsendUnicastSendMsgEx(const char *addr, const char *msg, const char *sign)
{
	(void)sign;
	return send_msg(&unicast, addr, msg);
}

int NetsendUnicastAddName(const char *name)
{
	if (!unicast.initialized)
		return WSNS_RESULT_NOTINITIALIZED;
	if (holds_name(&unicast, name))
		return WSNS_RESULT_SUCCESS;
	pthread_mutex_lock(&unicast.lock);
	if (unicast.nnames < MAX_NAMES)
		snprintf(unicast.names[unicast.nnames++], 64, "%s", name);
	pthread_mutex_unlock(&unicast.lock);
	return WSNS_RESULT_SUCCESS;
}

int NetsendUnicastDelName(const char *name)
{
	int i;
	if (!unicast.initialized)
		return WSNS_RESULT_NOTINITIALIZED;
	pthread_mutex_lock(&unicast.lock);
	for (i = 0; i < unicast.nnames; i++)
		if (strcasecmp(unicast.names[i], name) == 0) {
			memmove(unicast.names[i], unicast.names[i + 1], (unicast.nnames - i - 1) * sizeof(unicast.names[0]));
			unicast.nnames--;
			break;
		}
	pthread_mutex_unlock(&unicast.lock);
	return WSNS_RESULT_SUCCESS;
}

int NetsendUnicastGetState(const char *name, int *state)
{
	if (!unicast.initialized)
		return WSNS_RESULT_NOTINITIALIZED;
	*state = unicast.active && holds_name(&unicast, name) ? WSNS_STATE_ACTIVE : WSNS_STATE_INACTIVE;
	return WSNS_RESULT_SUCCESS;
}

int NetsendUnicastSetSendTimeout(int timeout_ms)
{
	if (!unicast.initialized)
		return WSNS_RESULT_NOTINITIALIZED;
	send_timeout_ms = timeout_ms;
	return WSNS_RESULT_SUCCESS;
}

/* ---- broadcast ---- */

int NetsendBroadcastInitialize(void) { return initialize(&broadcast); }
int NetsendBroadcastFinalize(void) { return finalize(&broadcast); }
int NetsendBroadcastActivate(void) { return activate(&broadcast); }
int NetsendBroadcastDeactivate(void) { return deactivate(&broadcast); }
int NetsendBroadcastSetOnNewMsg(callback_new_msg cb) { return set_callback(&broadcast, cb); }
int NetsendBroadcastSendMsg(const char *addr, const char *msg) { return send_msg(&broadcast, addr, msg); }

int NetsendBroadcastSendMsgEx(const char *addr, const char *msg, const char *sign)
{
	(void)sign;
	return send_msg(&broadcast, addr, msg);
}

int NetsendBroadcastGetState(int *state)
{
	if (!broadcast.initialized)
		return WSNS_RESULT_NOTINITIALIZED;
	*state = broadcast.active ? WSNS_STATE_ACTIVE : WSNS_STATE_INACTIVE;
	return WSNS_RESULT_SUCCESS;
}
