/*
 * Stand-in for the Windows host calls that part A makes (kernel32 GetDriveType,
 * shell32 ShellExecute), built as libwin32.so; the exe's .config maps both DLLs here.
 * GetDriveType answers from statfs(); ShellExecute hands the target to xdg-open.
 */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <unistd.h>
#include <sys/stat.h>
#include <sys/vfs.h>
#include <sys/wait.h>

#define DRIVE_NO_ROOT_DIR 1
#define DRIVE_FIXED 3
#define DRIVE_REMOTE 4
#define DRIVE_CDROM 5
#define DRIVE_RAMDISK 6

#define ISO9660_MAGIC 0x9660
#define UDF_MAGIC 0x15013346
#define TMPFS_MAGIC 0x01021994
#define RAMFS_MAGIC 0x858458f6
#define NFS_MAGIC 0x6969
#define CIFS_MAGIC 0xFF534D42
#define SMB2_MAGIC 0xFE534D42

/* A Windows path or URL as a Linux one: backslashes become '/'. */
static char *unix_path(const char *s)
{
	char *p = strdup(s ? s : ""), *c;
	for (c = p; *c; c++)
		if (*c == '\\')
			*c = '/';
	return p;
}

unsigned int GetDriveType(const char *root)
{
	struct statfs fs;
	char *path = unix_path(root);
	int rc = statfs(path, &fs);
	free(path);
	if (rc != 0)
		return DRIVE_NO_ROOT_DIR;
	switch ((unsigned long)fs.f_type) {
	case ISO9660_MAGIC: case UDF_MAGIC: return DRIVE_CDROM;
	case TMPFS_MAGIC: case RAMFS_MAGIC: return DRIVE_RAMDISK;
	case NFS_MAGIC: case CIFS_MAGIC: case SMB2_MAGIC: return DRIVE_REMOTE;
	default: return DRIVE_FIXED;
	}
}

static int has_xdg_open(void)
{
	return system("command -v xdg-open >/dev/null 2>&1") == 0;
}

/* Answers 2 (file not found) for a missing file, else 33 (above 32: success). */
int ShellExecute(void *hwnd, const char *op, const char *file, const char *params, const char *dir, int show)
{
	char *target = unix_path(file);
	struct stat st;
	(void)hwnd; (void)params; (void)dir; (void)show;
	if (strstr(target, "://") == NULL && strncmp(target, "mailto:", 7) != 0 && stat(target, &st) != 0) {
		free(target);
		return 2;
	}
	fprintf(stderr, "ShellExecute %s %s\n", op ? op : "open", target);
	if (has_xdg_open()) {
		pid_t pid = fork();
		if (pid == 0) {
			if (fork() == 0) {
				execlp("xdg-open", "xdg-open", target, (char *)NULL);
			}
			_exit(0);
		}
		if (pid > 0)
			waitpid(pid, NULL, 0);
	}
	free(target);
	return 33;
}
