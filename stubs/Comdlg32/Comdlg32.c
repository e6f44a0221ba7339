/* Stand-in for Windows' Comdlg32.dll: GetOpenFileName and GetSaveFileName, the open and save dialogs.
 * There is no dialog here: the chosen path is taken from the environment variable COMDLG32_CHOSEN_FILE.
 * Set, it fills the file (the whole path) and the file title (its last part) and returns true;
 * unset or empty, the user cancelled and it returns false.
 * Built by the build with cc into libComdlg32.dll.so beside the program, where .NET finds it for DllImport("Comdlg32.dll"). */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

typedef struct {
    int structSize;
    void *dlgOwner, *instance;
    const char *filter;
    char *customFilter;
    int maxCustFilter, filterIndex;
    char *file;
    int maxFile;
    char *fileTitle;
    int maxFileTitle;
    const char *initialDir, *title;
    int flags;
    short fileOffset, fileExtension;
    const char *defExt;
    void *custData, *hook;
    const char *templateName;
    void *reservedPtr;
    int reservedInt, flagsEx;
} OpenFileName;

int GetSaveFileName(OpenFileName *ofn)
{
    const char *path = getenv("COMDLG32_CHOSEN_FILE");
    if (path == NULL || *path == '\0') return 0;
    const char *slash = strrchr(path, '/');
    snprintf(ofn->file, ofn->maxFile, "%s", path);
    snprintf(ofn->fileTitle, ofn->maxFileTitle, "%s", slash ? slash + 1 : path);
    return 1;
}

int GetOpenFileName(OpenFileName *ofn)
{
    return GetSaveFileName(ofn);
}
