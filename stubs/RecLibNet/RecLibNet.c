/*
 * Stand-in for RecLibNet.dll, the native disc recorder SDK, and for the recorders it drives
 * (local drives and those on network burning servers). Called members only.
 *
 * The recorders come from the settings file named by RECLIBNET_RECORDERS, one a line:
 *   machine|drive|port|vendor|product|disc type code|disc folder
 * (machine empty: a local drive; '#' starts a comment; a relative folder is taken from the
 * settings file's folder). A network recorder is found by machine, drive and port, a local one
 * by its drive. Each recorder's disc is that folder: its files are the disc's files, and a
 * recorder cannot copy its disc onto itself. A write-once disc whose last session was closed
 * has a file "<folder>.closed" beside it.
 */
#include <archive.h>
#include <archive_entry.h>
#include <ctype.h>
#include <dirent.h>
#include <fcntl.h>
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
#define CD_AUDIO_RATE 176400 /* bytes a second of CD audio: 44.1 kHz, 16 bit, stereo */
#define DATA_SECTOR 2048
#define CHUNK 65536

/* What the write and copy calls return: 0, or why they failed. */
#define ERR_NOT_READY 1
#define ERR_NOT_WRITABLE 2
#define ERR_NO_SPACE 3
#define ERR_STOPPED 4
#define ERR_IO 5
#define ERR_NO_INPUT 6
#define ERR_SAME_RECORDER 7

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
	return a->drive == b->drive && a->port == b->port && strcasecmp(a->machine, b->machine) == 0;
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

/* The recorder on that machine and port (machine empty: a local one, whatever the port) with
 * that drive ("E", "E:" or "E:\"). */
static int find_recorder(const char *machine, const char *driver, int64_t port)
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
		if (recs[i].drive == letter && strcasecmp(recs[i].machine, machine ? machine : "") == 0 &&
				(!recs[i].machine[0] || recs[i].port == port))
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

/* The port of the last Rec_GetNetRecorderNum, whose recorders Rec_GetNetRecorderInfo numbers. */
static int64_t listed_port = -1;

int Rec_GetNetRecorderNum(int64_t port)
{
	int i, n = 0;
	pthread_mutex_lock(&lock);
	load_recorders();
	listed_port = port;
	for (i = 0; i < nrecs; i++)
		if (recs[i].machine[0] && recs[i].port == port)
			n++;
	pthread_mutex_unlock(&lock);
	return n;
}

/* index runs from 1 over the network recorders on the listed port, in the file's order. */
int Rec_GetNetRecorderInfo(int index, char *machine, char *driver, char *product)
{
	int i, n = 0, rc = 0;
	pthread_mutex_lock(&lock);
	ensure_loaded();
	for (i = 0; i < nrecs && !rc; i++) {
		char letter[2] = { recs[i].drive, 0 };
		if (!recs[i].machine[0] || recs[i].port != listed_port || ++n != index)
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
	rc = machine && *machine && make_current(find_recorder(machine, driver, port));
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
	rc = make_current(find_recorder("", letter, 0));
	pthread_mutex_unlock(&lock);
	return rc;
}

/* ---- the current recorder ---- */

/* Opens or closes the current recorder's tray. */
static int set_tray(int open)
{
	int rc = 0;
	pthread_mutex_lock(&lock);
	if (current >= 0) {
		recs[current].tray_open = open;
		rc = 1;
	}
	pthread_mutex_unlock(&lock);
	return rc;
}

int Rec_Load(void)
{
	return set_tray(0);
}

int Rec_Unload(void)
{
	return set_tray(1);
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

/* Speeds in KB/s, as multiples of 1x of the disc's family, in the order Rec_GetCdSpeedsEx2
 * gives them: current read, current write, maximum read, maximum write, minimum write, best write. */
enum { CUR_READ, CUR_WRITE, MAX_READ, MAX_WRITE, MIN_WRITE, BEST_WRITE };

static unsigned speed_kbs(int type, int which)
{
	static const unsigned cd[6] = { 48, 24, 48, 48, 4, 24 }, dvd[6] = { 16, 8, 16, 16, 2, 8 };
	return is_cd_family(type) ? cd[which] * CD_1X_KBS : dvd[which] * DVD_1X_KBS;
}

int Rec_GetCdSpeedsEx2(unsigned *cur_read, unsigned *cur_write, unsigned *max_read,
		unsigned *max_write, unsigned *min_write, unsigned *best_write)
{
	int type;
	pthread_mutex_lock(&lock);
	if (current < 0) {
		pthread_mutex_unlock(&lock);
		return 0;
	}
	type = recs[current].type;
	pthread_mutex_unlock(&lock);
	*cur_read = speed_kbs(type, CUR_READ);
	*cur_write = speed_kbs(type, CUR_WRITE);
	*max_read = speed_kbs(type, MAX_READ);
	*max_write = speed_kbs(type, MAX_WRITE);
	*min_write = speed_kbs(type, MIN_WRITE);
	*best_write = speed_kbs(type, BEST_WRITE);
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

/* An audio file's length as CD audio, in bytes and seconds (a CD-format WAV keeps its data size). */
static int cd_audio_length(const char *file, uint64_t *bytes, double *seconds)
{
	FILE *f = fopen(file, "rb");
	uint32_t rate;
	int rc;
	if (!f)
		return 0;
	*bytes = 0;
	if ((rc = wav_info(f, bytes, &rate))) {
		*seconds = (double)*bytes / rate;
		*bytes = *bytes * CD_AUDIO_RATE / rate;
	} else {
		rewind(f);
		if ((rc = mp3_seconds(f, seconds)))
			*bytes = (uint64_t)(*seconds * CD_AUDIO_RATE);
	}
	fclose(f);
	return rc;
}

int Rec_GetAudioFileInfo(const char *file, unsigned *track_length, unsigned *sectors, char *time_text)
{
	uint64_t bytes;
	double seconds;
	unsigned s;
	if (!cd_audio_length(file, &bytes, &seconds))
		return 0;
	s = (unsigned)(seconds + 0.5);
	*track_length = (unsigned)bytes;
	*sectors = (unsigned)((bytes + AUDIO_SECTOR - 1) / AUDIO_SECTOR);
	snprintf(time_text, 64, "%02u:%02u", s / 60, s % 60);
	return 1;
}

/* ---- the file queue of a data disc ---- */

typedef struct {
	char source[PATH_MAX];
	char parent[PATH_MAX];
} queued_file;

static queued_file *queue;
static int nqueue, queue_size;

/* "\\", "\\docs\\" -> "", "docs" */
static void disc_parent(char *out, size_t size, const char *parent)
{
	char *c;
	while (parent && (*parent == '\\' || *parent == '/'))
		parent++;
	put_text(out, size, parent);
	for (c = out; *c; c++)
		if (*c == '\\')
			*c = '/';
	while (c > out && c[-1] == '/')
		*--c = 0;
}

int Rec_AddFiles(const char *source, const char *parent, int is_mp3)
{
	(void)is_mp3;
	if (!source || !exists(source))
		return 0;
	pthread_mutex_lock(&lock);
	if (nqueue == queue_size) {
		queue_size = queue_size ? 2 * queue_size : 16;
		queue = realloc(queue, queue_size * sizeof(*queue));
	}
	put_text(queue[nqueue].source, PATH_MAX, source);
	disc_parent(queue[nqueue].parent, PATH_MAX, parent);
	nqueue++;
	pthread_mutex_unlock(&lock);
	return 1;
}

int Rec_DeleteFiles(const char *target, int is_folder)
{
	int i, rc = 0;
	struct stat st;
	pthread_mutex_lock(&lock);
	for (i = 0; i < nqueue && !rc; i++) {
		if (strcmp(queue[i].source, target) != 0 || stat(target, &st) != 0 || !S_ISDIR(st.st_mode) != !is_folder)
			continue;
		memmove(&queue[i], &queue[i + 1], (nqueue - i - 1) * sizeof(*queue));
		nqueue--;
		rc = 1;
	}
	pthread_mutex_unlock(&lock);
	return rc;
}

int Rec_ClearFiles(void)
{
	pthread_mutex_lock(&lock);
	nqueue = 0;
	pthread_mutex_unlock(&lock);
	return 1;
}

/* ---- writing: one write or copy at a time, at the recorder's write speed ---- */

static pthread_mutex_t progress_lock = PTHREAD_MUTEX_INITIALIZER;
static uint64_t write_total, write_done;
static unsigned write_speed_kbs;
static volatile int stop_requested;
static char current_file[260];

static void set_current_file(const char *name)
{
	pthread_mutex_lock(&progress_lock);
	put_text(current_file, sizeof(current_file), name);
	pthread_mutex_unlock(&progress_lock);
}

/* Counts bytes as written, at the recorder's speed; 0 once a stop was asked for. */
static int written(size_t n)
{
	pthread_mutex_lock(&progress_lock);
	write_done += n;
	pthread_mutex_unlock(&progress_lock);
	usleep((useconds_t)(n * 1000000ULL / (write_speed_kbs * KB)));
	return !stop_requested;
}

static int progress_percent(void)
{
	int p;
	pthread_mutex_lock(&progress_lock);
	p = write_total ? (int)(write_done * 100 / write_total) : 0;
	pthread_mutex_unlock(&progress_lock);
	return p > 100 ? 100 : p;
}

/* Checks the recorder and the disc for a write of that many bytes and starts the count. */
static int begin_write(int index, uint64_t bytes, recorder *rec)
{
	disc_state s;
	pthread_mutex_lock(&lock);
	if (index < 0 || recs[index].tray_open) {
		pthread_mutex_unlock(&lock);
		return ERR_NOT_READY;
	}
	*rec = recs[index];
	pthread_mutex_unlock(&lock);
	s = disc_of(rec);
	if (!s.writable)
		return ERR_NOT_WRITABLE;
	if (bytes > s.remain_kb * KB)
		return ERR_NO_SPACE;
	pthread_mutex_lock(&progress_lock);
	write_total = bytes;
	write_done = 0;
	write_speed_kbs = speed_kbs(rec->type, CUR_WRITE);
	stop_requested = 0;
	current_file[0] = 0;
	pthread_mutex_unlock(&progress_lock);
	return 0;
}

/* Ends a write: a write-once disc is closed unless the session stays open. */
static int end_write(int rc, const recorder *rec, int keep_open)
{
	char marker[PATH_MAX + 8];
	FILE *f;
	if (rc == 0 && stop_requested)
		rc = ERR_STOPPED;
	if (rc == 0 && !keep_open && !is_rewritable(rec->type)) {
		closed_marker(rec, marker, sizeof(marker));
		if ((f = fopen(marker, "w")))
			fclose(f);
	}
	set_current_file("");
	return rc;
}

static int make_dirs(const char *path)
{
	char p[PATH_MAX], *c;
	put_text(p, sizeof(p), path);
	for (c = p + 1; *c; c++)
		if (*c == '/') {
			*c = 0;
			mkdir(p, 0755);
			*c = '/';
		}
	return mkdir(p, 0755) == 0 || errno == EEXIST;
}

static uint64_t path_size(const char *path)
{
	struct stat st;
	if (stat(path, &st) != 0)
		return 0;
	return S_ISDIR(st.st_mode) ? tree_size(path, NULL) : (uint64_t)st.st_size;
}

/* Copies a file or folder to dest (nothing is written on a test write). */
static int copy_path(const char *src, const char *dest, int test)
{
	struct stat st;
	if (stat(src, &st) != 0)
		return ERR_IO;
	if (S_ISDIR(st.st_mode)) {
		DIR *d = opendir(src);
		struct dirent *e;
		int rc = 0;
		if (!d || (!test && !make_dirs(dest))) {
			if (d)
				closedir(d);
			return ERR_IO;
		}
		while (rc == 0 && (e = readdir(d))) {
			char s[PATH_MAX], t[PATH_MAX];
			if (!strcmp(e->d_name, ".") || !strcmp(e->d_name, ".."))
				continue;
			snprintf(s, sizeof(s), "%s/%s", src, e->d_name);
			snprintf(t, sizeof(t), "%s/%s", dest, e->d_name);
			rc = copy_path(s, t, test);
		}
		closedir(d);
		return rc;
	} else {
		char buf[CHUNK];
		size_t n;
		int rc = 0;
		FILE *in = fopen(src, "rb"), *out = NULL;
		if (!in || (!test && !(out = fopen(dest, "wb")))) {
			if (in)
				fclose(in);
			return ERR_IO;
		}
		set_current_file(src);
		while (rc == 0 && (n = fread(buf, 1, sizeof(buf), in)) > 0) {
			if (out && fwrite(buf, 1, n, out) != n)
				rc = ERR_IO;
			else if (!written(n))
				rc = ERR_STOPPED;
		}
		fclose(in);
		if (out && fclose(out) != 0)
			rc = ERR_IO;
		return rc;
	}
}

static const char *base_name(const char *path)
{
	const char *slash = strrchr(path, '/');
	return slash ? slash + 1 : path;
}

static int current_index(void)
{
	int i;
	pthread_mutex_lock(&lock);
	i = current;
	pthread_mutex_unlock(&lock);
	return i;
}

int Rec_WriteDataCDEx(const char *volume, int is_mp3, int test, int multi_session, int eject)
{
	recorder rec;
	queued_file *files;
	uint64_t bytes = 0;
	int i, n, rc;
	(void)volume; (void)is_mp3;
	pthread_mutex_lock(&lock);
	n = nqueue;
	files = malloc((n + 1) * sizeof(*files));
	memcpy(files, queue, n * sizeof(*files));
	pthread_mutex_unlock(&lock);
	for (i = 0; i < n; i++)
		bytes += path_size(files[i].source);
	rc = n == 0 ? ERR_NO_INPUT : begin_write(current_index(), bytes, &rec);
	if (rc == 0 && !test)
		make_dirs(rec.folder);
	for (i = 0; rc == 0 && i < n; i++) {
		char dest[PATH_MAX * 2 + 300];
		snprintf(dest, sizeof(dest), "%s/%s%s%s", rec.folder, files[i].parent, *files[i].parent ? "/" : "", base_name(files[i].source));
		rc = copy_path(files[i].source, dest, test);
	}
	free(files);
	if (rc == 0 || rc == ERR_STOPPED) {
		rc = end_write(rc, &rec, multi_session || test);
		if (eject)
			set_tray(1);
	}
	return rc;
}

static int is_track_file(const char *name)
{
	return strncmp(name, "Track", 5) == 0 && isdigit((unsigned char)name[5]) && isdigit((unsigned char)name[6]) &&
		(!strcasecmp(name + 7, ".wav") || !strcasecmp(name + 7, ".mp3"));
}

static int name_order(const void *a, const void *b)
{
	return strcmp(*(char *const *)a, *(char *const *)b);
}

/* The audio track files of a disc, in track order; returns their count. */
static int track_files(const char *folder, char names[99][16])
{
	DIR *d = opendir(folder);
	struct dirent *e;
	char *sorted[99];
	int n = 0, i;
	char found[99][16];
	if (!d)
		return 0;
	while ((e = readdir(d)) && n < 99)
		if (is_track_file(e->d_name)) {
			put_text(found[n], 16, e->d_name);
			sorted[n] = found[n];
			n++;
		}
	closedir(d);
	qsort(sorted, n, sizeof(*sorted), name_order);
	for (i = 0; i < n; i++)
		put_text(names[i], 16, sorted[i]);
	return n;
}

/*
 * Writes the files named in the callers' table (99 slots of 260 bytes, one name a slot; count
 * < 0: every non-empty slot) into subdir of the disc, or as the next audio tracks.
 */
static int write_table(int test, int count, const char *names, const char *subdir, int audio)
{
	recorder rec;
	char tracks[99][16];
	uint64_t bytes = 0;
	int i, rc, n = 0, next_track;
	const char *files[99];
	for (i = 0; i < 99 && (count < 0 || n < count); i++)
		if (names[260 * i]) {
			files[n] = names + 260 * i;
			bytes += path_size(files[n++]);
		}
	rc = n == 0 ? ERR_NO_INPUT : begin_write(current_index(), bytes, &rec);
	next_track = rc == 0 ? track_files(rec.folder, tracks) + 1 : 0;
	for (i = 0; rc == 0 && i < n; i++) {
		char dir[PATH_MAX + 20], dest[PATH_MAX + 300];
		const char *dot = strrchr(files[i], '.');
		snprintf(dir, sizeof(dir), "%s%s%s", rec.folder, audio ? "" : "/", audio ? "" : subdir);
		if (audio)
			snprintf(dest, sizeof(dest), "%s/Track%02d%s", dir, next_track++, dot && !strcasecmp(dot, ".mp3") ? ".mp3" : ".wav");
		else
			snprintf(dest, sizeof(dest), "%s/%s", dir, base_name(files[i]));
		if (!test && !make_dirs(dir))
			rc = ERR_IO;
		if (rc == 0)
			rc = copy_path(files[i], dest, test);
	}
	return rc == 0 || rc == ERR_STOPPED ? end_write(rc, &rec, test) : rc;
}

int Rec_WriteAudioCD(int test, const char *names)
{
	return write_table(test, -1, names, NULL, 1);
}

int Rec_WriteVideoCD(const char *volume, int count, const char *names)
{
	(void)volume;
	return write_table(0, count, names, "MPEGAV", 0);
}

int Rec_WriteDVDVideo(const char *volume, int count, const char *names)
{
	(void)volume;
	return write_table(0, count, names, "VIDEO_TS", 0);
}

/* Extracts a disc image (ISO 9660, or any format libarchive reads) into a folder. */
static int extract_image(const char *image, const char *folder, int test)
{
	struct archive *a = archive_read_new();
	struct archive_entry *entry;
	int rc = 0, r;
	archive_read_support_format_all(a);
	archive_read_support_filter_all(a);
	if (archive_read_open_filename(a, image, CHUNK) != ARCHIVE_OK) {
		archive_read_free(a);
		return ERR_IO;
	}
	while (rc == 0 && (r = archive_read_next_header(a, &entry)) == ARCHIVE_OK) {
		char dest[PATH_MAX * 2];
		const char *name = archive_entry_pathname(entry);
		const void *buf;
		size_t size;
		la_int64_t offset;
		FILE *out = NULL;
		while (*name == '.' && name[1] == '/')
			name += 2;
		if (strstr(name, "..") || !*name || !strcmp(name, "."))
			continue;
		snprintf(dest, sizeof(dest), "%s/%s", folder, name);
		if (archive_entry_filetype(entry) == AE_IFDIR) {
			if (!test && !make_dirs(dest))
				rc = ERR_IO;
			continue;
		}
		if (archive_entry_filetype(entry) != AE_IFREG)
			continue;
		set_current_file(name);
		if (!test) {
			*strrchr(dest, '/') = 0;
			make_dirs(dest);
			dest[strlen(dest)] = '/';
			if (!(out = fopen(dest, "wb")))
				rc = ERR_IO;
		}
		while (rc == 0 && (r = archive_read_data_block(a, &buf, &size, &offset)) == ARCHIVE_OK) {
			if (out && (fseek(out, (long)offset, SEEK_SET) != 0 || fwrite(buf, 1, size, out) != size))
				rc = ERR_IO;
			else if (!written(size))
				rc = ERR_STOPPED;
		}
		if (rc == 0 && r != ARCHIVE_EOF)
			rc = ERR_IO;
		if (out && fclose(out) != 0)
			rc = ERR_IO;
	}
	if (rc == 0 && r != ARCHIVE_EOF)
		rc = ERR_IO;
	archive_read_free(a);
	return rc;
}

int Rec_WriteImageToCD(const char *image, int test)
{
	recorder rec;
	int rc = exists(image) ? begin_write(current_index(), path_size(image), &rec) : ERR_NO_INPUT;
	if (rc == 0 && !test)
		make_dirs(rec.folder);
	if (rc == 0)
		rc = extract_image(image, rec.folder, test);
	return rc == 0 || rc == ERR_STOPPED ? end_write(rc, &rec, test) : rc;
}

int Rec_WriteGetProgress(void)
{
	return progress_percent();
}

int Rec_WriteGetCurrBurnFileName(char *name)
{
	pthread_mutex_lock(&progress_lock);
	put_text(name, 260, current_file);
	pthread_mutex_unlock(&progress_lock);
	return 1;
}

int Rec_StopWrite(void)
{
	stop_requested = 1;
	return 1;
}

int Rec_WriteClose(void)
{
	return 1;
}

/* ---- tracks ---- */

typedef struct {
	int audio;
	uint32_t start_sector, end_sector;
} track_info;

/* A recorder by device ID (drive letter - 'A'): the current one if its drive has that letter,
 * else the local drive of that letter; none for any other ID. */
static int recorder_by_id(int id)
{
	char letter[2] = { (char)('A' + id), 0 };
	if (id < 0 || id >= 26)
		return -1;
	if (current >= 0 && recs[current].drive == letter[0])
		return current;
	return find_recorder("", letter, 0);
}

static uint32_t track_sectors(const char *path)
{
	uint64_t bytes;
	double seconds;
	if (!cd_audio_length(path, &bytes, &seconds))
		return 0;
	return (uint32_t)((bytes + AUDIO_SECTOR - 1) / AUDIO_SECTOR);
}

int Rec_GetTrackInfo(unsigned char device_id, const char *image, track_info *tracks)
{
	char names[99][16], path[PATH_MAX + 20], folder[PATH_MAX];
	int i, n, index;
	uint32_t sector = 0;
	(void)image;
	pthread_mutex_lock(&lock);
	ensure_loaded();
	index = recorder_by_id(device_id);
	if (index < 0 || recs[index].tray_open) {
		pthread_mutex_unlock(&lock);
		return 0;
	}
	put_text(folder, sizeof(folder), recs[index].folder);
	pthread_mutex_unlock(&lock);
	n = track_files(folder, names);
	for (i = 0; i < n; i++) {
		snprintf(path, sizeof(path), "%s/%s", folder, names[i]);
		tracks[i].audio = 1;
		tracks[i].start_sector = sector;
		sector += track_sectors(path);
		tracks[i].end_sector = sector;
	}
	if (n == 0 && (sector = (uint32_t)((tree_size(folder, NULL) + DATA_SECTOR - 1) / DATA_SECTOR)) > 0) {
		tracks[0].audio = 0;
		tracks[0].start_sector = 0;
		tracks[0].end_sector = sector;
	}
	return 1;
}

int Rec_SaveAudioTrack(unsigned char device_id, int track, const char *file)
{
	char names[99][16], path[PATH_MAX + 20];
	int index, rc, type = 0;
	pthread_mutex_lock(&lock);
	ensure_loaded();
	index = recorder_by_id(device_id);
	rc = index >= 0 && !recs[index].tray_open && track >= 0 && track < track_files(recs[index].folder, names);
	if (rc) {
		snprintf(path, sizeof(path), "%s/%s", recs[index].folder, names[track]);
		type = recs[index].type;
	}
	pthread_mutex_unlock(&lock);
	if (!rc)
		return 0;
	/* the track is read off the disc at the drive's read speed */
	pthread_mutex_lock(&progress_lock);
	write_speed_kbs = speed_kbs(type, CUR_READ);
	stop_requested = 0;
	pthread_mutex_unlock(&progress_lock);
	return copy_path(path, file, 0) == 0;
}

/* ---- disc copy ---- */

/* Writes a folder's tree into an ISO 9660 image. */
static int add_to_image(struct archive *a, const char *root, const char *rel)
{
	char path[PATH_MAX * 2], sub[PATH_MAX * 2];
	DIR *d;
	struct dirent *e;
	int rc = 0;
	snprintf(path, sizeof(path), "%s/%s", root, rel);
	if (!(d = opendir(path)))
		return ERR_IO;
	while (rc == 0 && (e = readdir(d))) {
		struct stat st;
		struct archive_entry *entry;
		if (!strcmp(e->d_name, ".") || !strcmp(e->d_name, ".."))
			continue;
		snprintf(sub, sizeof(sub), "%s%s%s", rel, *rel ? "/" : "", e->d_name);
		snprintf(path, sizeof(path), "%s/%s", root, sub);
		if (stat(path, &st) != 0)
			continue;
		entry = archive_entry_new();
		archive_entry_copy_stat(entry, &st);
		archive_entry_set_pathname(entry, sub);
		if (archive_write_header(a, entry) != ARCHIVE_OK)
			rc = ERR_IO;
		archive_entry_free(entry);
		if (rc == 0 && S_ISDIR(st.st_mode))
			rc = add_to_image(a, root, sub);
		else if (rc == 0 && S_ISREG(st.st_mode)) {
			char buf[CHUNK];
			size_t n;
			FILE *in = fopen(path, "rb");
			set_current_file(sub);
			while (rc == 0 && in && (n = fread(buf, 1, sizeof(buf), in)) > 0)
				if (archive_write_data(a, buf, n) != (la_ssize_t)n)
					rc = ERR_IO;
				else if (!written(n))
					rc = ERR_STOPPED;
			if (!in)
				rc = ERR_IO;
			else
				fclose(in);
		}
	}
	closedir(d);
	return rc;
}

static int copy_disc(int source, int target, const char *temp_file)
{
	recorder src, tar;
	disc_state s;
	uint64_t bytes;
	int rc;
	pthread_mutex_lock(&lock);
	if (source < 0 || recs[source].tray_open) {
		pthread_mutex_unlock(&lock);
		return ERR_NOT_READY;
	}
	src = recs[source];
	pthread_mutex_unlock(&lock);
	if (source == target)
		return ERR_SAME_RECORDER;
	s = disc_of(&src);
	if (s.blank)
		return ERR_NO_INPUT;
	bytes = tree_size(src.folder, NULL);
	if ((rc = begin_write(target, bytes, &tar)) != 0)
		return rc;
	if (temp_file) { /* the image is written, then read back onto the disc */
		pthread_mutex_lock(&progress_lock);
		write_total = 2 * bytes;
		pthread_mutex_unlock(&progress_lock);
	}
	make_dirs(tar.folder);
	if (!temp_file)
		rc = copy_path(src.folder, tar.folder, 0);
	else {
		struct archive *a = archive_write_new();
		archive_write_set_format_iso9660(a);
		if (archive_write_open_filename(a, temp_file) != ARCHIVE_OK)
			rc = ERR_IO;
		else
			rc = add_to_image(a, src.folder, "");
		if (archive_write_close(a) != ARCHIVE_OK && rc == 0)
			rc = ERR_IO;
		archive_write_free(a);
		if (rc == 0)
			rc = extract_image(temp_file, tar.folder, 0);
	}
	return rc == 0 || rc == ERR_STOPPED ? end_write(rc, &tar, 0) : rc;
}

int Rec_CopyDisc(unsigned char source_id, unsigned char target_id, const char *temp_file)
{
	char s[2] = { (char)('A' + source_id), 0 }, t[2] = { (char)('A' + target_id), 0 };
	int source, target;
	pthread_mutex_lock(&lock);
	source = find_recorder("", s, 0);
	target = find_recorder("", t, 0);
	pthread_mutex_unlock(&lock);
	return copy_disc(source, target, temp_file);
}

int Rec_CopyDiscNet(const char *source_machine, const char *source_driver, int64_t source_port,
		const char *target_machine, const char *target_driver, int64_t target_port, const char *temp_file)
{
	int source, target;
	pthread_mutex_lock(&lock);
	source = find_recorder(source_machine, source_driver, source_port);
	target = find_recorder(target_machine, target_driver, target_port);
	pthread_mutex_unlock(&lock);
	return copy_disc(source, target, temp_file);
}

int Rec_CopyDiscGetProgress(void)
{
	return progress_percent();
}

int Rec_CopyStop(void)
{
	return Rec_StopWrite();
}
