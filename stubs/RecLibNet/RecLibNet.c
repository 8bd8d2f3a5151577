/*
 * Stand-in for RecLibNet.dll, the native disc recorder SDK, and for the recorders it drives
 * (local drives and those on network burning servers). Called members only.
 *
 * The recorders come from the settings file named by RECLIBNET_RECORDERS, one a line:
 *   machine|drive|port|vendor|product|disc type code|disc folder
 * (machine empty: a local drive; '#' starts a comment; a relative folder is taken from the
 * settings file's folder). Each recorder's disc is that folder: its files are the disc's
 * files. A write-once disc whose last session was closed has a file "<folder>.closed" beside it.
 */
#include <ctype.h>
#include <dirent.h>
#include <errno.h>
#include <limits.h>
#include <pthread.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <sys/stat.h>
#include <unistd.h>

#define MAX_RECORDERS 32
#define KB 1024ULL
#define CD_CAPACITY (650ULL * 1024 * 1024)
#define DVD_CAPACITY 4700000000ULL
#define CD_1X_KBS 176
#define DVD_1X_KBS 1385
#define AUDIO_SECTOR 2352

typedef struct {
	char machine[64];
	char drive;
	int64_t port;
	char vendor[32];
	char product[64];
	int type;
	char folder[PATH_MAX];
	int tray_open;
} recorder;

static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;
static recorder recs[MAX_RECORDERS];
static int nrecs, loaded;
static int current = -1;

/* Copies text into a caller's buffer of the given size, always NUL-terminated. */
static void put_text(char *buf, size_t size, const char *text)
{
	if (!buf || size == 0)
		return;
	snprintf(buf, size, "%s", text ? text : "");
}

static char *trim(char *s)
{
	char *e;
	while (isspace((unsigned char)*s))
		s++;
	e = s + strlen(s);
	while (e > s && isspace((unsigned char)e[-1]))
		*--e = 0;
	return s;
}

static int same_recorder(const recorder *a, const recorder *b)
{
	return a->drive == b->drive && strcasecmp(a->machine, b->machine) == 0;
}

/* Reads the settings file again; tray states and the current recorder carry over while
 * it is the same file. */
static void load_recorders(void)
{
	static char last_path[PATH_MAX];
	recorder old[MAX_RECORDERS], cur_rec;
	int nold = nrecs, had_current = current >= 0, i;
	const char *path = getenv("RECLIBNET_RECORDERS");
	char line[1024], base[PATH_MAX] = ".";
	FILE *f;

	if (strcmp(last_path, path ? path : "") != 0)
		nold = had_current = 0;
	put_text(last_path, sizeof(last_path), path);

	memcpy(old, recs, sizeof(recs));
	if (had_current)
		cur_rec = recs[current];
	nrecs = 0;
	current = -1;
	loaded = 1;
	if (!path || !(f = fopen(path, "r")))
		return;
	snprintf(base, sizeof(base), "%s", path);
	if (strrchr(base, '/'))
		*strrchr(base, '/') = 0;
	else
		strcpy(base, ".");
	while (fgets(line, sizeof(line), f) && nrecs < MAX_RECORDERS) {
		char *field[7], *p = line;
		int n = 0;
		recorder *r = &recs[nrecs];
		if (*trim(line) == '#' || *trim(line) == 0)
			continue;
		while (n < 7 && p) {
			field[n++] = p;
			p = strchr(p, '|');
			if (p)
				*p++ = 0;
		}
		if (n < 7 || !*trim(field[1]))
			continue;
		memset(r, 0, sizeof(*r));
		put_text(r->machine, sizeof(r->machine), trim(field[0]));
		r->drive = (char)toupper((unsigned char)*trim(field[1]));
		r->port = strtoll(trim(field[2]), NULL, 10);
		put_text(r->vendor, sizeof(r->vendor), trim(field[3]));
		put_text(r->product, sizeof(r->product), trim(field[4]));
		r->type = atoi(trim(field[5]));
		p = trim(field[6]);
		if (*p == '/')
			put_text(r->folder, sizeof(r->folder), p);
		else
			snprintf(r->folder, sizeof(r->folder), "%s/%s", base, p);
		for (i = 0; i < nold; i++)
			if (same_recorder(&old[i], r))
				r->tray_open = old[i].tray_open;
		if (had_current && same_recorder(&cur_rec, r))
			current = nrecs;
		nrecs++;
	}
	fclose(f);
}

static void ensure_loaded(void)
{
	if (!loaded)
		load_recorders();
}

/* The recorder on that machine (empty: a local one) with that drive ("E", "E:" or "E:\"). */
static int find_recorder(const char *machine, const char *driver)
{
	int i;
	char letter;
	ensure_loaded();
	if (!driver || !*driver)
		return -1;
	while (isspace((unsigned char)*driver))
		driver++;
	letter = (char)toupper((unsigned char)*driver);
	if (driver[1] && driver[1] != ':')
		return -1;
	for (i = 0; i < nrecs; i++)
		if (recs[i].drive == letter && strcasecmp(recs[i].machine, machine ? machine : "") == 0)
			return i;
	return -1;
}

static int make_current(int index)
{
	if (index < 0)
		return 0;
	current = index;
	return 1;
}

static int is_cd_family(int type)
{
	return type < 16 || (type >= 32 && type <= 34);
}

static int is_rom(int type)
{
	return type == 8 || type == 16 || type == 32 || type == 64 || type == 80;
}

static int is_rewritable(int type)
{
	switch (type) {
	case 10: case 18: case 19: case 20: case 23: case 26: case 34: case 42: case 4884:
	case 67: case 82: case 83: case 90:
		return 1;
	}
	return 0;
}

static int ready_locked(void)
{
	return current >= 0 && !recs[current].tray_open;
}

static void closed_marker(const recorder *r, char *buf, size_t size)
{
	snprintf(buf, size, "%s.closed", r->folder);
}

static int exists(const char *path)
{
	struct stat st;
	return stat(path, &st) == 0;
}

/* Bytes of the regular files under path, and how many entries it holds. */
static uint64_t tree_size(const char *path, int *entries)
{
	DIR *d = opendir(path);
	struct dirent *e;
	uint64_t total = 0;
	if (!d)
		return 0;
	while ((e = readdir(d))) {
		char sub[PATH_MAX];
		struct stat st;
		if (!strcmp(e->d_name, ".") || !strcmp(e->d_name, ".."))
			continue;
		snprintf(sub, sizeof(sub), "%s/%s", path, e->d_name);
		if (entries)
			(*entries)++;
		if (lstat(sub, &st) != 0)
			continue;
		if (S_ISDIR(st.st_mode))
			total += tree_size(sub, NULL);
		else if (S_ISREG(st.st_mode))
			total += (uint64_t)st.st_size;
	}
	closedir(d);
	return total;
}

static int remove_tree(const char *path, int keep_top)
{
	DIR *d = opendir(path);
	struct dirent *e;
	int ok = 1;
	if (!d)
		return errno == ENOENT;
	while ((e = readdir(d))) {
		char sub[PATH_MAX];
		struct stat st;
		if (!strcmp(e->d_name, ".") || !strcmp(e->d_name, ".."))
			continue;
		snprintf(sub, sizeof(sub), "%s/%s", path, e->d_name);
		if (lstat(sub, &st) == 0 && S_ISDIR(st.st_mode))
			ok &= remove_tree(sub, 0);
		else
			ok &= unlink(sub) == 0;
	}
	closedir(d);
	if (!keep_top)
		ok &= rmdir(path) == 0;
	return ok;
}

typedef struct {
	int blank, writable;
	uint64_t remain_kb;
} disc_state;

static disc_state disc_of(const recorder *r)
{
	disc_state s;
	char marker[PATH_MAX + 8];
	int entries = 0;
	uint64_t used = tree_size(r->folder, &entries);
	uint64_t capacity = is_cd_family(r->type) ? CD_CAPACITY : DVD_CAPACITY;
	closed_marker(r, marker, sizeof(marker));
	s.blank = entries == 0;
	s.writable = !is_rom(r->type) && (is_rewritable(r->type) || s.blank || !exists(marker));
	s.remain_kb = used >= capacity ? 0 : (capacity - used) / KB;
	return s;
}

/* ---- recorders: listing and selection ---- */

int Rec_GetNetRecorderNum(int64_t port)
{
	int i, n = 0;
	pthread_mutex_lock(&lock);
	load_recorders();
	for (i = 0; i < nrecs; i++)
		if (recs[i].machine[0] && recs[i].port == port)
			n++;
	pthread_mutex_unlock(&lock);
	return n;
}

/* index runs from 1 over the network recorders, in the file's order. */
int Rec_GetNetRecorderInfo(int index, char *machine, char *driver, char *product)
{
	int i, n = 0, rc = 0;
	pthread_mutex_lock(&lock);
	ensure_loaded();
	for (i = 0; i < nrecs && !rc; i++) {
		char letter[2] = { recs[i].drive, 0 };
		if (!recs[i].machine[0] || ++n != index)
			continue;
		put_text(machine, 32, recs[i].machine);
		put_text(driver, 8, letter);
		put_text(product, 32, recs[i].product);
		rc = 1;
	}
	pthread_mutex_unlock(&lock);
	return rc;
}

int Rec_SetNetDriverEx(const char *machine, const char *driver, int64_t port)
{
	int rc;
	pthread_mutex_lock(&lock);
	rc = machine && *machine && make_current(find_recorder(machine, driver));
	(void)port;
	pthread_mutex_unlock(&lock);
	return rc;
}

int Rec_SetNetDriver(const char *machine, int64_t port, const char *driver)
{
	return Rec_SetNetDriverEx(machine, driver, port);
}

int Rec_SetDriver(const char *name)
{
	int rc;
	char letter[2] = { name ? name[0] : 0, 0 };
	pthread_mutex_lock(&lock);
	rc = make_current(find_recorder("", letter));
	pthread_mutex_unlock(&lock);
	return rc;
}

/* ---- the current recorder ---- */

int Rec_Load(void)
{
	int rc = 0;
	pthread_mutex_lock(&lock);
	if (current >= 0) {
		recs[current].tray_open = 0;
		rc = 1;
	}
	pthread_mutex_unlock(&lock);
	return rc;
}

int Rec_Unload(void)
{
	int rc = 0;
	pthread_mutex_lock(&lock);
	if (current >= 0) {
		recs[current].tray_open = 1;
		rc = 1;
	}
	pthread_mutex_unlock(&lock);
	return rc;
}

int Rec_IsDeviceReady(void)
{
	int rc;
	pthread_mutex_lock(&lock);
	rc = ready_locked();
	pthread_mutex_unlock(&lock);
	return rc;
}

int Rec_GetDiscInfoEx(int *blank, int *writable, int *type, uint64_t *remain_kb)
{
	disc_state s;
	pthread_mutex_lock(&lock);
	if (!ready_locked()) {
		pthread_mutex_unlock(&lock);
		return 0;
	}
	s = disc_of(&recs[current]);
	*blank = s.blank;
	*writable = s.writable;
	*type = recs[current].type;
	*remain_kb = s.remain_kb;
	pthread_mutex_unlock(&lock);
	return 1;
}

int Rec_GetVendorProductStrings(char *vendor, char *product)
{
	int rc = 0;
	pthread_mutex_lock(&lock);
	if (current >= 0) {
		put_text(vendor, 32, recs[current].vendor);
		put_text(product, 32, recs[current].product);
		rc = 1;
	}
	pthread_mutex_unlock(&lock);
	return rc;
}

/* Speeds in KB/s, as multiples of 1x of the disc's family. */
int Rec_GetCdSpeedsEx2(unsigned *cur_read, unsigned *cur_write, unsigned *max_read,
		unsigned *max_write, unsigned *min_write, unsigned *best_write)
{
	unsigned x;
	pthread_mutex_lock(&lock);
	if (current < 0) {
		pthread_mutex_unlock(&lock);
		return 0;
	}
	if (is_cd_family(recs[current].type)) {
		x = CD_1X_KBS;
		*cur_read = 48 * x; *cur_write = 24 * x; *max_read = 48 * x;
		*max_write = 48 * x; *min_write = 4 * x; *best_write = 24 * x;
	} else {
		x = DVD_1X_KBS;
		*cur_read = 16 * x; *cur_write = 8 * x; *max_read = 16 * x;
		*max_write = 16 * x; *min_write = 2 * x; *best_write = 8 * x;
	}
	pthread_mutex_unlock(&lock);
	return 1;
}

int Rec_GetSupportedWriteModes(int *tao, int *dao, int *sao)
{
	int rc;
	pthread_mutex_lock(&lock);
	rc = current >= 0;
	*tao = *dao = *sao = rc;
	pthread_mutex_unlock(&lock);
	return rc;
}

int Rec_EraseDisc(void)
{
	int rc = 0;
	char marker[PATH_MAX + 8];
	pthread_mutex_lock(&lock);
	if (ready_locked() && is_rewritable(recs[current].type)) {
		closed_marker(&recs[current], marker, sizeof(marker));
		unlink(marker);
		rc = remove_tree(recs[current].folder, 1);
	}
	pthread_mutex_unlock(&lock);
	return rc;
}

/* ---- audio files ---- */

static uint32_t le32(const unsigned char *p)
{
	return p[0] | p[1] << 8 | p[2] << 16 | (uint32_t)p[3] << 24;
}

/* A WAV's audio bytes and bytes per second, from its RIFF chunks. */
static int wav_info(FILE *f, uint64_t *audio_bytes, uint32_t *byte_rate)
{
	unsigned char h[12], c[8], fmt[16];
	*byte_rate = 0;
	if (fread(h, 1, 12, f) != 12 || memcmp(h, "RIFF", 4) || memcmp(h + 8, "WAVE", 4))
		return 0;
	while (fread(c, 1, 8, f) == 8) {
		uint32_t size = le32(c + 4);
		if (!memcmp(c, "fmt ", 4) && size >= 16) {
			if (fread(fmt, 1, 16, f) != 16)
				return 0;
			*byte_rate = le32(fmt + 8);
			size -= 16;
		} else if (!memcmp(c, "data", 4)) {
			*audio_bytes = size;
			return *byte_rate > 0;
		}
		if (fseek(f, (long)(size + (size & 1)), SEEK_CUR) != 0)
			return 0;
	}
	return 0;
}

/* An MP3's length in seconds, from the bitrate of its first frame header and its size. */
static int mp3_seconds(FILE *f, double *seconds)
{
	static const int rates1[16] = { 0, 32, 40, 48, 56, 64, 80, 96, 112, 128, 160, 192, 224, 256, 320, 0 };
	static const int rates2[16] = { 0, 8, 16, 24, 32, 40, 48, 56, 64, 80, 96, 112, 128, 144, 160, 0 };
	unsigned char h[10];
	long start = 0, size;
	int b, prev = -1, kbps;
	if (fread(h, 1, 10, f) == 10 && !memcmp(h, "ID3", 3))
		start = 10 + ((h[6] & 0x7f) << 21 | (h[7] & 0x7f) << 14 | (h[8] & 0x7f) << 7 | (h[9] & 0x7f));
	fseek(f, 0, SEEK_END);
	size = ftell(f);
	fseek(f, start, SEEK_SET);
	while ((b = fgetc(f)) != EOF) {
		if (prev == 0xFF && (b & 0xE6) == 0xE2) { /* frame sync, layer III */
			int c = fgetc(f);
			if (c == EOF)
				return 0;
			kbps = (b & 0x08) ? rates1[c >> 4] : rates2[c >> 4];
			if (kbps > 0) {
				*seconds = (double)(size - ftell(f) + 3) * 8 / (kbps * 1000.0);
				return 1;
			}
		}
		prev = b;
	}
	return 0;
}

int Rec_GetAudioFileInfo(const char *file, unsigned *track_length, unsigned *sectors, char *time_text)
{
	FILE *f = fopen(file, "rb");
	uint64_t bytes = 0;
	uint32_t rate;
	double seconds;
	unsigned s;
	if (!f)
		return 0;
	if (wav_info(f, &bytes, &rate)) {
		seconds = (double)bytes / rate;
	} else {
		rewind(f);
		if (!mp3_seconds(f, &seconds)) {
			fclose(f);
			return 0;
		}
		bytes = (uint64_t)(seconds * 44100 * 4); /* as CD audio: 44.1 kHz, 16 bit, stereo */
	}
	fclose(f);
	s = (unsigned)(seconds + 0.5);
	*track_length = (unsigned)bytes;
	*sectors = (unsigned)((bytes + AUDIO_SECTOR - 1) / AUDIO_SECTOR);
	snprintf(time_text, 64, "%02u:%02u", s / 60, s % 60);
	return 1;
}
