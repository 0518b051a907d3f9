/* Stand-in for a source-control provider (an MSSCCI plug-in, the native library that 015's SFCCIManaged loads from
 * the path registered under InstalledSCCProviders). No such provider exists on these machines, so this one keeps a
 * folder as its repository: a project ("$/Name" or "$/Name/Sub") is a folder under the repository folder (the
 * project's auxiliary path; where none is given, $PELTAVIK_SCC_REPOSITORY, else ~/SccRepository). Beside each
 * controlled file, the folder .scc holds NAME.out while it is checked out (user and local path) and NAME.log, its
 * history (one line an action). It exports the functions SFCCIManaged calls, cdecl, with its delegates' arguments;
 * errors come back as the MSSCCI codes, with their text through the project's text-out callback. */
#define _GNU_SOURCE
#include <ctype.h>
#include <dirent.h>
#include <errno.h>
#include <ftw.h>
#include <limits.h>
#include <stdarg.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <sys/stat.h>
#include <time.h>
#include <unistd.h>

#define EXPORT __attribute__((visibility("default")))

#define SCC_OK 0
#define SCC_I_OPERATIONCANCELED 2
#define SCC_I_FILEDIFFERS 6
#define SCC_E_UNKNOWNPROJECT -2
#define SCC_E_COULDNOTCREATEPROJECT -3
#define SCC_E_NOTCHECKEDOUT -4
#define SCC_E_ALREADYCHECKEDOUT -5
#define SCC_E_ACCESSFAILURE -8
#define SCC_E_FILEALREADYEXISTS -10
#define SCC_E_FILENOTCONTROLLED -11
#define SCC_E_OPNOTSUPPORTED -14
#define SCC_E_PROJECTALREADYOPEN -22
#define SCC_E_INVALIDFILEPATH -24
#define SCC_E_PROJNOTOPEN -25
#define SCC_E_FILENOTEXIST -28

#define SCC_NAME_LEN 31
#define SCC_AUXLABEL_LEN 31
#define SCC_USER_LEN 31
#define SCC_PRJPATH_LEN 300

#define SCC_CAP_REMOVE 0x00000001
#define SCC_CAP_RENAME 0x00000002
#define SCC_CAP_DIFF 0x00000004
#define SCC_CAP_HISTORY 0x00000008
#define SCC_CAP_GETCOMMANDOPTIONS 0x00000040
#define SCC_CAP_QUERYINFO 0x00000080
#define SCC_CAP_GETPROJPATH 0x00000200
#define SCC_CAP_COMMENTCHECKOUT 0x00000800
#define SCC_CAP_COMMENTCHECKIN 0x00001000
#define SCC_CAP_COMMENTADD 0x00002000
#define SCC_CAP_TEXTOUT 0x00008000
#define SCC_CAP_HISTORY_MULTFILE 0x00400000
#define SCC_CAP_IGNORECASE 0x00800000
#define SCC_CAP_IGNORESPACE 0x01000000

#define SCC_OP_CREATEIFNEW 0x01
#define SCC_GET_RECURSIVE 0x02
#define SCC_KEEP_CHECKEDOUT 0x1000
#define SCC_DIFF_IGNORECASE 0x02
#define SCC_DIFF_IGNORESPACE 0x04
#define SCC_DIFF_QUICK_DIFF 0x38
#define SCC_PDL_INCLUDEFILES 0x02

#define SCC_STATUS_CONTROLLED 0x0001
#define SCC_STATUS_CHECKEDOUT 0x0002
#define SCC_STATUS_OUTOTHER 0x0004
#define SCC_STATUS_OUTOFDATE 0x0020
#define SCC_STATUS_MODIFIED 0x0800
#define SCC_STATUS_OUTBYUSER 0x1000

#define SCC_MSG_INFO 1
#define SCC_MSG_ERROR 3

typedef int (*TextOutProc)(const char *message, int messageType);
typedef int (*PopulateProc)(void *callerData, int isFolder, const char *name);

typedef struct
{
	int open;
	char user[SCC_USER_LEN + 1];
	char root[PATH_MAX];    /* the repository folder */
	char project[PATH_MAX]; /* the project's folder in it */
	char local[PATH_MAX];   /* the project's local folder */
	TextOutProc textOut;
} Context;

static void Say(Context *ctx, int type, const char *format, ...)
{
	char text[PATH_MAX * 2 + 256];
	va_list args;
	va_start(args, format);
	vsnprintf(text, sizeof text, format, args);
	va_end(args);
	if (ctx != NULL && ctx->textOut != NULL)
	{
		ctx->textOut(text, type);
	}
}

static void Copy(char *to, size_t size, const char *from)
{
	snprintf(to, size, "%s", from == NULL ? "" : from);
}

static void DefaultRoot(char *root, size_t size)
{
	const char *configured = getenv("PELTAVIK_SCC_REPOSITORY");
	const char *home = getenv("HOME");
	if (configured != NULL && *configured != '\0')
	{
		Copy(root, size, configured);
	}
	else
	{
		snprintf(root, size, "%s/SccRepository", home == NULL ? "." : home);
	}
}

/* The project's folder under the root: "$/A/B" (or "A\B") is ROOT/A/B. */
static void ProjectFolder(char *folder, size_t size, const char *root, const char *project)
{
	char name[PATH_MAX];
	const char *p = project;
	size_t n;
	char *c;
	while (*p == '$' || *p == '/' || *p == '\\' || *p == ' ')
	{
		p++;
	}
	Copy(name, sizeof name, p);
	for (c = name; *c != '\0'; c++)
	{
		if (*c == '\\')
		{
			*c = '/';
		}
	}
	n = strlen(name);
	while (n > 0 && (name[n - 1] == '/' || name[n - 1] == ' '))
	{
		name[--n] = '\0';
	}
	snprintf(folder, size, "%s/%s", root, name);
}

static int MakeFolders(const char *path)
{
	char part[PATH_MAX];
	char *c;
	Copy(part, sizeof part, path);
	for (c = part + 1; *c != '\0'; c++)
	{
		if (*c == '/')
		{
			*c = '\0';
			if (mkdir(part, 0777) != 0 && errno != EEXIST)
			{
				return -1;
			}
			*c = '/';
		}
	}
	return (mkdir(part, 0777) != 0 && errno != EEXIST) ? -1 : 0;
}

static int IsFolder(const char *path)
{
	struct stat info;
	return stat(path, &info) == 0 && S_ISDIR(info.st_mode);
}

static int IsFile(const char *path)
{
	struct stat info;
	return stat(path, &info) == 0 && S_ISREG(info.st_mode);
}

/* The repository path of a local path under the project's local folder; -1 for a path outside it. */
static int RepositoryPath(Context *ctx, const char *localPath, char *path, size_t size)
{
	size_t n = strlen(ctx->local);
	char relative[PATH_MAX];
	char *c;
	while (n > 0 && ctx->local[n - 1] == '/')
	{
		n--;
	}
	if (n == 0 || strncmp(localPath, ctx->local, n) != 0 || (localPath[n] != '/' && localPath[n] != '\\' && localPath[n] != '\0'))
	{
		Say(ctx, SCC_MSG_ERROR, "%s is not under the project's local folder %s", localPath, ctx->local);
		return -1;
	}
	Copy(relative, sizeof relative, localPath + n);
	for (c = relative; *c != '\0'; c++)
	{
		if (*c == '\\')
		{
			*c = '/';
		}
	}
	snprintf(path, size, "%s%s", ctx->project, relative);
	return 0;
}

/* The bookkeeping file of a repository file: FOLDER/.scc/NAME.SUFFIX. */
static void MarkPath(const char *path, const char *suffix, char *mark, size_t size)
{
	const char *slash = strrchr(path, '/');
	snprintf(mark, size, "%.*s/.scc/%s.%s", (int)(slash - path), path, slash + 1, suffix);
}

static char *ReadAll(const char *path, size_t *length)
{
	FILE *file = fopen(path, "rb");
	char *text;
	long n;
	if (file == NULL)
	{
		return NULL;
	}
	fseek(file, 0, SEEK_END);
	n = ftell(file);
	fseek(file, 0, SEEK_SET);
	text = malloc(n + 1);
	if (text != NULL)
	{
		n = (long)fread(text, 1, n, file);
		text[n] = '\0';
		if (length != NULL)
		{
			*length = (size_t)n;
		}
	}
	fclose(file);
	return text;
}

static int CopyFile(const char *from, const char *to)
{
	size_t n = 0;
	char *text = ReadAll(from, &n);
	char folder[PATH_MAX];
	char *slash;
	FILE *file;
	int ok;
	if (text == NULL)
	{
		return -1;
	}
	Copy(folder, sizeof folder, to);
	slash = strrchr(folder, '/');
	if (slash != NULL && slash != folder)
	{
		*slash = '\0';
		MakeFolders(folder);
	}
	file = fopen(to, "wb");
	ok = file != NULL && fwrite(text, 1, n, file) == n;
	if (file != NULL && fclose(file) != 0)
	{
		ok = 0;
	}
	free(text);
	return ok ? 0 : -1;
}

static int SameText(const char *a, const char *b)
{
	size_t na = 0, nb = 0;
	char *ta = ReadAll(a, &na), *tb = ReadAll(b, &nb);
	int same = ta != NULL && tb != NULL && na == nb && memcmp(ta, tb, na) == 0;
	free(ta);
	free(tb);
	return same;
}

/* A checked-in local copy is read-only; a checked-out one is writable. */
static void SetWritable(const char *path, int writable)
{
	struct stat info;
	if (stat(path, &info) == 0)
	{
		chmod(path, writable ? (info.st_mode | S_IWUSR) : (info.st_mode & ~(S_IWUSR | S_IWGRP | S_IWOTH)));
	}
}

/* Who has the file out and to which local path; 0 when it is checked in. */
static int ReadOut(const char *path, char *user, size_t userSize, char *local, size_t localSize)
{
	char mark[PATH_MAX];
	char *text, *newline;
	MarkPath(path, "out", mark, sizeof mark);
	text = ReadAll(mark, NULL);
	if (text == NULL)
	{
		return 0;
	}
	newline = strchr(text, '\n');
	if (newline != NULL)
	{
		*newline = '\0';
		Copy(local, localSize, newline + 1);
		newline = strchr(local, '\n');
		if (newline != NULL)
		{
			*newline = '\0';
		}
	}
	else
	{
		Copy(local, localSize, "");
	}
	Copy(user, userSize, text);
	free(text);
	return 1;
}

static int WriteMark(const char *path, const char *suffix, const char *mode, const char *text)
{
	char mark[PATH_MAX];
	char folder[PATH_MAX];
	FILE *file;
	MarkPath(path, suffix, mark, sizeof mark);
	Copy(folder, sizeof folder, mark);
	*strrchr(folder, '/') = '\0';
	MakeFolders(folder);
	file = fopen(mark, mode);
	if (file == NULL)
	{
		return -1;
	}
	fputs(text, file);
	fclose(file);
	return 0;
}

static void RemoveMark(const char *path, const char *suffix)
{
	char mark[PATH_MAX];
	MarkPath(path, suffix, mark, sizeof mark);
	unlink(mark);
}

/* One line of the file's history; the version counts the additions and check-ins. */
static void Log(Context *ctx, const char *path, const char *action, const char *comment, int newVersion)
{
	char mark[PATH_MAX];
	char line[PATH_MAX + 256];
	char when[32];
	char *text, *c;
	int version = 0;
	time_t now = time(NULL);
	MarkPath(path, "log", mark, sizeof mark);
	text = ReadAll(mark, NULL);
	for (c = text; c != NULL && *c != '\0'; c = strchr(c, '\n'))
	{
		if (*c == '\n')
		{
			c++;
		}
		if (*c != '\0')
		{
			version = atoi(c);
		}
	}
	free(text);
	strftime(when, sizeof when, "%Y-%m-%d %H:%M:%S", localtime(&now));
	snprintf(line, sizeof line, "%d\t%s\t%s\t%s\t%s\n", version + (newVersion ? 1 : 0), when, ctx->user, action, comment == NULL ? "" : comment);
	for (c = line; *c != '\0'; c++)
	{
		if (*c == '\r' || (*c == '\n' && c[1] != '\0'))
		{
			*c = ' ';
		}
	}
	WriteMark(path, "log", "a", line);
}

static int CheckOpen(Context *ctx)
{
	return (ctx != NULL && ctx->open) ? SCC_OK : SCC_E_PROJNOTOPEN;
}

/* The file's repository path, and whether it is controlled; an error (with its message) otherwise. */
static int ControlledPath(Context *ctx, const char *localPath, char *path, size_t size)
{
	if (RepositoryPath(ctx, localPath, path, size) != 0)
	{
		return SCC_E_INVALIDFILEPATH;
	}
	if (!IsFile(path))
	{
		Say(ctx, SCC_MSG_ERROR, "%s is not under source control", localPath);
		return SCC_E_FILENOTCONTROLLED;
	}
	return SCC_OK;
}

/* Whether the file is checked out to this user at this local path; the error (with its message) otherwise. */
static int OutToMe(Context *ctx, const char *localPath, const char *path)
{
	char user[SCC_USER_LEN + 1], local[PATH_MAX];
	if (!ReadOut(path, user, sizeof user, local, sizeof local))
	{
		Say(ctx, SCC_MSG_ERROR, "%s is not checked out", localPath);
		return SCC_E_NOTCHECKEDOUT;
	}
	if (strcmp(user, ctx->user) != 0 || strcmp(local, localPath) != 0)
	{
		Say(ctx, SCC_MSG_ERROR, "%s is checked out to %s at %s, not to %s here", localPath, user, local, ctx->user);
		return SCC_E_NOTCHECKEDOUT;
	}
	return SCC_OK;
}

/* Keeps the project's working folder (its local folder), which a later project browse for a folder under it answers
 * with. */
static void SetWorkingFolder(const char *project, const char *localPath)
{
	char path[PATH_MAX + 16];
	size_t n = strlen(localPath);
	FILE *file;
	while (n > 1 && localPath[n - 1] == '/')
	{
		n--;
	}
	if (n == 0)
	{
		return;
	}
	snprintf(path, sizeof path, "%s/.scc", project);
	MakeFolders(path);
	strcat(path, "/folder");
	if ((file = fopen(path, "w")) != NULL)
	{
		fwrite(localPath, 1, n, file);
		fclose(file);
	}
}

EXPORT int SccInitialize(void **context, void *hWnd, const char *callerName, char *sccName, int *sccCaps, char *auxPathLabel, int *checkoutCommentLen, int *commentLen)
{
	*context = calloc(1, sizeof(Context));
	if (*context == NULL)
	{
		return -1;
	}
	Copy(sccName, SCC_NAME_LEN + 1, "Folder Repository");
	Copy(auxPathLabel, SCC_AUXLABEL_LEN + 1, "Repository folder");
	*sccCaps = SCC_CAP_REMOVE | SCC_CAP_RENAME | SCC_CAP_DIFF | SCC_CAP_HISTORY | SCC_CAP_GETCOMMANDOPTIONS | SCC_CAP_QUERYINFO
		| SCC_CAP_GETPROJPATH | SCC_CAP_COMMENTCHECKOUT | SCC_CAP_COMMENTCHECKIN | SCC_CAP_COMMENTADD | SCC_CAP_TEXTOUT
		| SCC_CAP_HISTORY_MULTFILE | SCC_CAP_IGNORECASE | SCC_CAP_IGNORESPACE;
	*checkoutCommentLen = 1024;
	*commentLen = 1024;
	return SCC_OK;
}

EXPORT int SccUninitialize(void *context)
{
	free(context);
	return SCC_OK;
}

EXPORT int SccOpenProject(void *context, void *hWnd, char *user, const char *projName, const char *localProjPath, char *auxProjPath, const char *comment, TextOutProc textOut, int flags)
{
	Context *ctx = context;
	char path[PATH_MAX + 16];
	char *working;
	if (ctx->open)
	{
		return SCC_E_PROJECTALREADYOPEN;
	}
	ctx->textOut = textOut;
	if (auxProjPath[0] == '\0')
	{
		DefaultRoot(auxProjPath, SCC_PRJPATH_LEN + 1);
	}
	if (user[0] == '\0')
	{
		Copy(user, SCC_USER_LEN + 1, getenv("USER") != NULL ? getenv("USER") : "user");
	}
	Copy(ctx->user, sizeof ctx->user, user);
	Copy(ctx->root, sizeof ctx->root, auxProjPath);
	Copy(ctx->local, sizeof ctx->local, localProjPath);
	ProjectFolder(ctx->project, sizeof ctx->project, ctx->root, projName == NULL ? "" : projName);
	if (!IsFolder(ctx->project))
	{
		if (!(flags & SCC_OP_CREATEIFNEW))
		{
			Say(ctx, SCC_MSG_ERROR, "The project %s is not in the repository %s", projName, ctx->root);
			return SCC_E_UNKNOWNPROJECT;
		}
		if (MakeFolders(ctx->project) != 0)
		{
			Say(ctx, SCC_MSG_ERROR, "The project %s could not be made: %s", ctx->project, strerror(errno));
			return SCC_E_COULDNOTCREATEPROJECT;
		}
	}
	/* A local folder under the project's working folder maps through the working folder (its sub-folders are the
	 * project's); another becomes the working folder. */
	snprintf(path, sizeof path, "%s/.scc/folder", ctx->project);
	working = ReadAll(path, NULL);
	if (working != NULL && working[0] != '\0' && strncmp(ctx->local, working, strlen(working)) == 0 && ctx->local[strlen(working)] == '/')
	{
		Copy(ctx->local, sizeof ctx->local, working);
	}
	else
	{
		SetWorkingFolder(ctx->project, ctx->local);
	}
	free(working);
	ctx->open = 1;
	return SCC_OK;
}

EXPORT int SccCloseProject(void *context)
{
	Context *ctx = context;
	if (!ctx->open)
	{
		return SCC_E_PROJNOTOPEN;
	}
	ctx->open = 0;
	return SCC_OK;
}

/* The project folder under FOLDER whose working folder holds the local path (the deepest), in project; 0 for none. */
static size_t FindWorkingFolder(const char *folder, const char *localPath, char *project, size_t size, size_t best)
{
	char path[PATH_MAX], *working;
	DIR *dir;
	struct dirent *entry;
	size_t n;
	snprintf(path, sizeof path, "%s/.scc/folder", folder);
	working = ReadAll(path, NULL);
	if (working != NULL)
	{
		n = strlen(working);
		while (n > 1 && working[n - 1] == '/')
		{
			n--;
		}
		if (n > best && strncmp(localPath, working, n) == 0 && (localPath[n] == '/' || localPath[n] == '\0'))
		{
			snprintf(project, size, "%s%s", folder, localPath + n);
			best = n;
		}
		free(working);
	}
	dir = opendir(folder);
	while (dir != NULL && (entry = readdir(dir)) != NULL)
	{
		snprintf(path, sizeof path, "%s/%s", folder, entry->d_name);
		if (entry->d_name[0] != '.' && IsFolder(path))
		{
			best = FindWorkingFolder(path, localPath, project, size, best);
		}
	}
	if (dir != NULL)
	{
		closedir(dir);
	}
	return best;
}

/* In place of a provider's project dialog: the project given; else, for a local folder, the project whose working
 * folder holds it (the folder under it), or one named after the folder; else the repository's first project. The
 * project is made when missing (isNew). */
EXPORT int SccGetProjPath(void *context, void *hWnd, char *user, char *projName, char *localPath, char *auxProjPath, int allowChangePath, int *isNew)
{
	char folder[PATH_MAX];
	char name[PATH_MAX];
	if (auxProjPath[0] == '\0')
	{
		DefaultRoot(auxProjPath, SCC_PRJPATH_LEN + 1);
	}
	if (projName[0] != '\0')
	{
		Copy(name, sizeof name, projName);
	}
	else if (localPath[0] != '\0')
	{
		const char *base;
		size_t n = strlen(localPath);
		Copy(folder, sizeof folder, localPath);
		while (n > 1 && folder[n - 1] == '/')
		{
			folder[--n] = '\0';
		}
		if (FindWorkingFolder(auxProjPath, folder, name, sizeof name, 0) > 0)
		{
			Copy(folder, sizeof folder, name);
			snprintf(name, sizeof name, "$/%s", strlen(folder) > strlen(auxProjPath) ? folder + strlen(auxProjPath) + 1 : "");
		}
		else
		{
			base = strrchr(folder, '/');
			snprintf(name, sizeof name, "$/%s", base == NULL ? folder : base + 1);
		}
	}
	else
	{
		DIR *dir = opendir(auxProjPath);
		struct dirent *entry;
		char path[PATH_MAX];
		name[0] = '\0';
		while (dir != NULL && (entry = readdir(dir)) != NULL)
		{
			snprintf(path, sizeof path, "%s/%s", auxProjPath, entry->d_name);
			if (entry->d_name[0] != '.' && IsFolder(path) && (name[0] == '\0' || strcmp(entry->d_name, name + 2) < 0))
			{
				snprintf(name, sizeof name, "$/%s", entry->d_name);
			}
		}
		if (dir != NULL)
		{
			closedir(dir);
		}
		if (name[0] == '\0')
		{
			return SCC_I_OPERATIONCANCELED;
		}
	}
	ProjectFolder(folder, sizeof folder, auxProjPath, name);
	*isNew = !IsFolder(folder);
	if (*isNew && MakeFolders(folder) != 0)
	{
		return SCC_E_COULDNOTCREATEPROJECT;
	}
	SetWorkingFolder(folder, localPath);
	snprintf(projName, SCC_PRJPATH_LEN + 1, "$/%s", folder + strlen(auxProjPath) + 1);
	return SCC_OK;
}

EXPORT int SccQueryInfo(void *context, int fileCount, const char **fileNames, int *status)
{
	Context *ctx = context;
	char path[PATH_MAX], user[SCC_USER_LEN + 1], local[PATH_MAX];
	int i;
	if (CheckOpen(ctx) != SCC_OK)
	{
		return SCC_E_PROJNOTOPEN;
	}
	for (i = 0; i < fileCount; i++)
	{
		TextOutProc textOut = ctx->textOut;
		ctx->textOut = NULL;
		status[i] = 0;
		if (RepositoryPath(ctx, fileNames[i], path, sizeof path) == 0)
		{
			if (IsFolder(path))
			{
				status[i] = SCC_STATUS_CONTROLLED;
			}
			else if (IsFile(path))
			{
				status[i] = SCC_STATUS_CONTROLLED;
				if (ReadOut(path, user, sizeof user, local, sizeof local))
				{
					if (strcmp(user, ctx->user) != 0)
					{
						status[i] |= SCC_STATUS_OUTOTHER;
					}
					else if (strcmp(local, fileNames[i]) != 0)
					{
						status[i] |= SCC_STATUS_OUTBYUSER;
					}
					else
					{
						status[i] |= SCC_STATUS_CHECKEDOUT | (SameText(path, fileNames[i]) ? 0 : SCC_STATUS_MODIFIED);
					}
				}
				else if (!SameText(path, fileNames[i]))
				{
					status[i] |= SCC_STATUS_OUTOFDATE;
				}
			}
		}
		ctx->textOut = textOut;
	}
	return SCC_OK;
}

/* The folders and (with SCC_PDL_INCLUDEFILES) files the repository holds in each local folder, one level. */
EXPORT int SccPopulateDirList(void *context, int dirCount, const char **dirPaths, PopulateProc populate, void *callerData, int options)
{
	Context *ctx = context;
	char path[PATH_MAX], item[PATH_MAX], local[PATH_MAX];
	int i, go = 1;
	if (CheckOpen(ctx) != SCC_OK)
	{
		return SCC_E_PROJNOTOPEN;
	}
	for (i = 0; i < dirCount && go; i++)
	{
		DIR *dir;
		struct dirent *entry;
		size_t n;
		if (RepositoryPath(ctx, dirPaths[i], path, sizeof path) != 0)
		{
			return SCC_E_INVALIDFILEPATH;
		}
		Copy(local, sizeof local, dirPaths[i]);
		n = strlen(local);
		while (n > 1 && (local[n - 1] == '/' || local[n - 1] == '\\'))
		{
			local[--n] = '\0';
		}
		dir = opendir(path);
		while (go && dir != NULL && (entry = readdir(dir)) != NULL)
		{
			int folder;
			if (strcmp(entry->d_name, ".") == 0 || strcmp(entry->d_name, "..") == 0 || strcmp(entry->d_name, ".scc") == 0)
			{
				continue;
			}
			snprintf(item, sizeof item, "%s/%s", path, entry->d_name);
			folder = IsFolder(item);
			if (folder || (options & SCC_PDL_INCLUDEFILES))
			{
				snprintf(item, sizeof item, "%s/%s", local, entry->d_name);
				go = populate(callerData, folder, item);
			}
		}
		if (dir != NULL)
		{
			closedir(dir);
		}
	}
	return SCC_OK;
}

/* The stand-in has no advanced options: there is nothing to ask, and the options stay as they are. */
EXPORT int SccGetCommandOptions(void *context, void *hWnd, int command, void **commandOptions)
{
	return SCC_OK;
}

/* Runs one file command on each file; the result is the first failure's (each reported through text-out). */
typedef int (*FileCommand)(Context *ctx, const char *localPath, const char *comment, int options);

static int EachFile(void *context, int fileCount, const char **fileNames, const char *comment, const int *options, int sameOptions, FileCommand command)
{
	Context *ctx = context;
	int i, result = SCC_OK;
	if (CheckOpen(ctx) != SCC_OK)
	{
		return SCC_E_PROJNOTOPEN;
	}
	for (i = 0; i < fileCount; i++)
	{
		int one = command(ctx, fileNames[i], comment, options == NULL ? 0 : options[sameOptions ? 0 : i]);
		if (one < 0 && result == SCC_OK)
		{
			result = one;
		}
	}
	return result;
}

static int GetOne(Context *ctx, const char *localPath, const char *comment, int options)
{
	char path[PATH_MAX], user[SCC_USER_LEN + 1], local[PATH_MAX];
	if (RepositoryPath(ctx, localPath, path, sizeof path) != 0)
	{
		return SCC_E_INVALIDFILEPATH;
	}
	if (IsFolder(path))
	{
		/* A folder: its files, and with SCC_GET_RECURSIVE its folders'. */
		DIR *dir = opendir(path);
		struct dirent *entry;
		char item[PATH_MAX];
		int result = SCC_OK, one;
		MakeFolders(localPath);
		while (dir != NULL && (entry = readdir(dir)) != NULL)
		{
			if (entry->d_name[0] == '.' && (entry->d_name[1] == '\0' || strcmp(entry->d_name, "..") == 0 || strcmp(entry->d_name, ".scc") == 0))
			{
				continue;
			}
			snprintf(item, sizeof item, "%s/%s", path, entry->d_name);
			if (IsFolder(item) && !(options & SCC_GET_RECURSIVE))
			{
				continue;
			}
			snprintf(item, sizeof item, "%s/%s", localPath, entry->d_name);
			one = GetOne(ctx, item, comment, options);
			if (one < 0 && result == SCC_OK)
			{
				result = one;
			}
		}
		if (dir != NULL)
		{
			closedir(dir);
		}
		return result;
	}
	if (ControlledPath(ctx, localPath, path, sizeof path) != SCC_OK)
	{
		return SCC_E_FILENOTCONTROLLED;
	}
	if (CopyFile(path, localPath) != 0)
	{
		Say(ctx, SCC_MSG_ERROR, "%s could not be written: %s", localPath, strerror(errno));
		return SCC_E_ACCESSFAILURE;
	}
	SetWritable(localPath, ReadOut(path, user, sizeof user, local, sizeof local) && strcmp(user, ctx->user) == 0 && strcmp(local, localPath) == 0);
	return SCC_OK;
}

EXPORT int SccGet(void *context, void *hWnd, int fileCount, const char **fileNames, int options, void *commandOptions)
{
	return EachFile(context, fileCount, fileNames, NULL, &options, 1, GetOne);
}

static int CheckoutOne(Context *ctx, const char *localPath, const char *comment, int options)
{
	char path[PATH_MAX], user[SCC_USER_LEN + 1], local[PATH_MAX], mark[PATH_MAX + SCC_USER_LEN + 2];
	int result = ControlledPath(ctx, localPath, path, sizeof path);
	if (result != SCC_OK)
	{
		return result;
	}
	if (ReadOut(path, user, sizeof user, local, sizeof local))
	{
		Say(ctx, SCC_MSG_ERROR, "%s is already checked out to %s at %s", localPath, user, local);
		return SCC_E_ALREADYCHECKEDOUT;
	}
	if (!IsFile(localPath) && CopyFile(path, localPath) != 0)
	{
		Say(ctx, SCC_MSG_ERROR, "%s could not be written: %s", localPath, strerror(errno));
		return SCC_E_ACCESSFAILURE;
	}
	snprintf(mark, sizeof mark, "%s\n%s\n", ctx->user, localPath);
	if (WriteMark(path, "out", "w", mark) != 0)
	{
		return SCC_E_ACCESSFAILURE;
	}
	SetWritable(localPath, 1);
	Log(ctx, path, "Checked out", comment, 0);
	return SCC_OK;
}

EXPORT int SccCheckout(void *context, void *hWnd, int fileCount, const char **fileNames, const char *comment, int options, void *commandOptions)
{
	return EachFile(context, fileCount, fileNames, comment, &options, 1, CheckoutOne);
}

static int CheckinOne(Context *ctx, const char *localPath, const char *comment, int options)
{
	char path[PATH_MAX];
	int result = ControlledPath(ctx, localPath, path, sizeof path);
	if (result == SCC_OK)
	{
		result = OutToMe(ctx, localPath, path);
	}
	if (result != SCC_OK)
	{
		return result;
	}
	if (CopyFile(localPath, path) != 0)
	{
		Say(ctx, SCC_MSG_ERROR, "%s could not be read into the repository: %s", localPath, strerror(errno));
		return SCC_E_ACCESSFAILURE;
	}
	Log(ctx, path, "Checked in", comment, 1);
	if (!(options & SCC_KEEP_CHECKEDOUT))
	{
		RemoveMark(path, "out");
		SetWritable(localPath, 0);
	}
	return SCC_OK;
}

EXPORT int SccCheckin(void *context, void *hWnd, int fileCount, const char **fileNames, const char *comment, int options, void *commandOptions)
{
	return EachFile(context, fileCount, fileNames, comment, &options, 1, CheckinOne);
}

static int UncheckoutOne(Context *ctx, const char *localPath, const char *comment, int options)
{
	char path[PATH_MAX];
	int result = ControlledPath(ctx, localPath, path, sizeof path);
	if (result == SCC_OK)
	{
		result = OutToMe(ctx, localPath, path);
	}
	if (result != SCC_OK)
	{
		return result;
	}
	RemoveMark(path, "out");
	if (CopyFile(path, localPath) != 0)
	{
		Say(ctx, SCC_MSG_ERROR, "%s could not be written: %s", localPath, strerror(errno));
		return SCC_E_ACCESSFAILURE;
	}
	SetWritable(localPath, 0);
	Log(ctx, path, "Check out undone", comment, 0);
	return SCC_OK;
}

EXPORT int SccUncheckout(void *context, void *hWnd, int fileCount, const char **fileNames, int options, void *commandOptions)
{
	return EachFile(context, fileCount, fileNames, NULL, &options, 1, UncheckoutOne);
}

static int AddOne(Context *ctx, const char *localPath, const char *comment, int options)
{
	char path[PATH_MAX], mark[PATH_MAX + SCC_USER_LEN + 2];
	if (RepositoryPath(ctx, localPath, path, sizeof path) != 0)
	{
		return SCC_E_INVALIDFILEPATH;
	}
	if (!IsFile(localPath))
	{
		Say(ctx, SCC_MSG_ERROR, "%s does not exist", localPath);
		return SCC_E_FILENOTEXIST;
	}
	if (IsFile(path))
	{
		Say(ctx, SCC_MSG_ERROR, "%s is already under source control", localPath);
		return SCC_E_FILEALREADYEXISTS;
	}
	if (CopyFile(localPath, path) != 0)
	{
		Say(ctx, SCC_MSG_ERROR, "%s could not be added: %s", localPath, strerror(errno));
		return SCC_E_ACCESSFAILURE;
	}
	Log(ctx, path, "Added", comment, 1);
	if (options & SCC_KEEP_CHECKEDOUT)
	{
		snprintf(mark, sizeof mark, "%s\n%s\n", ctx->user, localPath);
		WriteMark(path, "out", "w", mark);
	}
	SetWritable(localPath, (options & SCC_KEEP_CHECKEDOUT) != 0);
	return SCC_OK;
}

EXPORT int SccAdd(void *context, void *hWnd, int fileCount, const char **fileNames, const char *comment, const int *options, void *commandOptions)
{
	return EachFile(context, fileCount, fileNames, comment, options, 0, AddOne);
}

static int RemoveEntry(const char *path, const struct stat *info, int type, struct FTW *ftw)
{
	return remove(path);
}

static int RemoveOne(Context *ctx, const char *localPath, const char *comment, int options)
{
	char path[PATH_MAX];
	if (RepositoryPath(ctx, localPath, path, sizeof path) != 0)
	{
		return SCC_E_INVALIDFILEPATH;
	}
	if (IsFolder(path))
	{
		return nftw(path, RemoveEntry, 16, FTW_DEPTH | FTW_PHYS) == 0 ? SCC_OK : SCC_E_ACCESSFAILURE;
	}
	if (ControlledPath(ctx, localPath, path, sizeof path) != SCC_OK)
	{
		return SCC_E_FILENOTCONTROLLED;
	}
	if (unlink(path) != 0)
	{
		Say(ctx, SCC_MSG_ERROR, "%s could not be removed: %s", path, strerror(errno));
		return SCC_E_ACCESSFAILURE;
	}
	RemoveMark(path, "out");
	Log(ctx, path, "Removed", comment, 0);
	SetWritable(localPath, 1);
	return SCC_OK;
}

EXPORT int SccRemove(void *context, void *hWnd, int fileCount, const char **fileNames, const char *comment, int options, void *commandOptions)
{
	return EachFile(context, fileCount, fileNames, comment, &options, 1, RemoveOne);
}

/* Renames a file (with its bookkeeping) or a folder in the repository; the local file is the caller's. */
EXPORT int SccRename(void *context, void *hWnd, const char *fileName, const char *newName)
{
	Context *ctx = context;
	char from[PATH_MAX], to[PATH_MAX], folder[PATH_MAX], markFrom[PATH_MAX], markTo[PATH_MAX];
	char user[SCC_USER_LEN + 1], local[PATH_MAX], mark[PATH_MAX + SCC_USER_LEN + 2];
	int out;
	if (CheckOpen(ctx) != SCC_OK)
	{
		return SCC_E_PROJNOTOPEN;
	}
	if (RepositoryPath(ctx, fileName, from, sizeof from) != 0 || RepositoryPath(ctx, newName, to, sizeof to) != 0)
	{
		return SCC_E_INVALIDFILEPATH;
	}
	if (!IsFile(from) && !IsFolder(from))
	{
		Say(ctx, SCC_MSG_ERROR, "%s is not under source control", fileName);
		return SCC_E_FILENOTCONTROLLED;
	}
	if (IsFile(to) || IsFolder(to))
	{
		Say(ctx, SCC_MSG_ERROR, "%s is already under source control", newName);
		return SCC_E_FILEALREADYEXISTS;
	}
	Copy(folder, sizeof folder, to);
	*strrchr(folder, '/') = '\0';
	MakeFolders(folder);
	out = IsFile(from) && ReadOut(from, user, sizeof user, local, sizeof local);
	if (rename(from, to) != 0)
	{
		Say(ctx, SCC_MSG_ERROR, "%s could not be renamed: %s", fileName, strerror(errno));
		return SCC_E_ACCESSFAILURE;
	}
	if (IsFile(to))
	{
		MarkPath(from, "log", markFrom, sizeof markFrom);
		MarkPath(to, "log", markTo, sizeof markTo);
		WriteMark(to, "log", "a", "");
		rename(markFrom, markTo);
		RemoveMark(from, "out");
		if (out)
		{
			snprintf(mark, sizeof mark, "%s\n%s\n", user, strcmp(local, fileName) == 0 ? newName : local);
			WriteMark(to, "out", "w", mark);
		}
		Log(ctx, to, "Renamed from", fileName, 0);
	}
	return SCC_OK;
}

/* The lines of a text, split in place. */
static char **Lines(char *text, int *count)
{
	int n = 1, i = 0;
	char *c, **lines;
	for (c = text; *c != '\0'; c++)
	{
		n += (*c == '\n');
	}
	lines = malloc(sizeof(char *) * n);
	lines[i++] = text;
	for (c = text; *c != '\0'; c++)
	{
		if (*c == '\n')
		{
			*c = '\0';
			if (c > text && c[-1] == '\r')
			{
				c[-1] = '\0';
			}
			lines[i++] = c + 1;
		}
	}
	*count = (i > 1 && *lines[i - 1] == '\0') ? i - 1 : i;
	return lines;
}

static int SameLine(const char *a, const char *b, int options)
{
	for (;;)
	{
		if (options & SCC_DIFF_IGNORESPACE)
		{
			while (*a == ' ' || *a == '\t')
			{
				a++;
			}
			while (*b == ' ' || *b == '\t')
			{
				b++;
			}
		}
		if (*a == '\0' || *b == '\0')
		{
			return *a == *b;
		}
		if ((options & SCC_DIFF_IGNORECASE) ? (tolower((unsigned char)*a) != tolower((unsigned char)*b)) : (*a != *b))
		{
			return 0;
		}
		a++;
		b++;
	}
}

/* Compares the local file with the repository's text; unless a quick answer is asked for, the lines that differ
 * (longest common subsequence) are reported through text-out: "-" for the repository's, "+" for the local file's. */
EXPORT int SccDiff(void *context, void *hWnd, const char *fileName, int options, void *commandOptions)
{
	Context *ctx = context;
	char path[PATH_MAX];
	char *theirs, *mine, **a, **b;
	int na, nb, i, j, differs = 0, result;
	int *common;
	if (CheckOpen(ctx) != SCC_OK)
	{
		return SCC_E_PROJNOTOPEN;
	}
	result = ControlledPath(ctx, fileName, path, sizeof path);
	if (result != SCC_OK)
	{
		return result;
	}
	theirs = ReadAll(path, NULL);
	mine = ReadAll(fileName, NULL);
	if (theirs == NULL || mine == NULL)
	{
		free(theirs);
		free(mine);
		Say(ctx, SCC_MSG_ERROR, "%s does not exist", fileName);
		return SCC_E_FILENOTEXIST;
	}
	a = Lines(theirs, &na);
	b = Lines(mine, &nb);
	common = calloc((size_t)(na + 1) * (nb + 1), sizeof(int));
	for (i = na - 1; i >= 0; i--)
	{
		for (j = nb - 1; j >= 0; j--)
		{
			common[i * (nb + 1) + j] = SameLine(a[i], b[j], options) ? common[(i + 1) * (nb + 1) + j + 1] + 1
				: (common[(i + 1) * (nb + 1) + j] > common[i * (nb + 1) + j + 1] ? common[(i + 1) * (nb + 1) + j] : common[i * (nb + 1) + j + 1]);
		}
	}
	differs = common[0] != na || common[0] != nb;
	if (differs && !(options & SCC_DIFF_QUICK_DIFF))
	{
		Say(ctx, SCC_MSG_INFO, "Differences of %s (+) and its version in source control (-):", fileName);
		for (i = 0, j = 0; i < na || j < nb;)
		{
			if (i < na && j < nb && SameLine(a[i], b[j], options))
			{
				i++;
				j++;
			}
			else if (j < nb && (i == na || common[i * (nb + 1) + j + 1] >= common[(i + 1) * (nb + 1) + j]))
			{
				Say(ctx, SCC_MSG_INFO, "%d + %s", j + 1, b[j]);
				j++;
			}
			else
			{
				Say(ctx, SCC_MSG_INFO, "%d - %s", i + 1, a[i]);
				i++;
			}
		}
	}
	free(common);
	free(a);
	free(b);
	free(theirs);
	free(mine);
	return differs ? SCC_I_FILEDIFFERS : SCC_OK;
}

static int HistoryOne(Context *ctx, const char *localPath, const char *comment, int options)
{
	char path[PATH_MAX], mark[PATH_MAX];
	char *text, *line, *next;
	if (RepositoryPath(ctx, localPath, path, sizeof path) != 0)
	{
		return SCC_E_INVALIDFILEPATH;
	}
	MarkPath(path, "log", mark, sizeof mark);
	text = ReadAll(mark, NULL);
	if (text == NULL)
	{
		Say(ctx, SCC_MSG_ERROR, "%s is not under source control", localPath);
		return SCC_E_FILENOTCONTROLLED;
	}
	Say(ctx, SCC_MSG_INFO, "History of %s:", localPath);
	for (line = text; line != NULL && *line != '\0'; line = next)
	{
		char *field[5] = { "", "", "", "", "" };
		char *tab;
		int n = 0;
		next = strchr(line, '\n');
		if (next != NULL)
		{
			*next++ = '\0';
		}
		field[n++] = line;
		while (n < 5 && (tab = strchr(field[n - 1], '\t')) != NULL)
		{
			*tab = '\0';
			field[n++] = tab + 1;
		}
		Say(ctx, SCC_MSG_INFO, "Version %s  %s  %s  %s%s%s", field[0], field[1], field[2], field[3], *field[4] == '\0' ? "" : ": ", field[4]);
	}
	free(text);
	return SCC_OK;
}

EXPORT int SccHistory(void *context, void *hWnd, int fileCount, const char **fileNames, int options, void *commandOptions)
{
	return EachFile(context, fileCount, fileNames, NULL, &options, 1, HistoryOne);
}

/* A provider's own program: this stand-in has none. */
EXPORT int SccRunScc(void *context, void *hWnd, int fileCount, const char **fileNames)
{
	Say(context, SCC_MSG_ERROR, "The folder repository has no program of its own");
	return SCC_E_OPNOTSUPPORTED;
}
