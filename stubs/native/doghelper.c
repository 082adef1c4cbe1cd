/*
 * Stand-in for doghelper.dll, the licence dongle library, which can't be had here. Built as
 * libdoghelper.so (see build.sh).
 *
 * No dongle is present: every call returns DOG_NOT_FOUND (0 is the library's success code), counts
 * come back 0 and text buffers empty. It holds no dongle content, password or registration code.
 */
#define DOG_NOT_FOUND 1

int CheckDogDriver(void) { return DOG_NOT_FOUND; }
int init_install(void) { return DOG_NOT_FOUND; }
int InstallDogDriver(void) { return DOG_NOT_FOUND; }
int free_install(void) { return DOG_NOT_FOUND; }
int DogOpen(int *Count) { *Count = 0; return DOG_NOT_FOUND; }
int DogClose(void) { return DOG_NOT_FOUND; }
int DogOperPass(const char *Password) { return DOG_NOT_FOUND; }
int DogCheckExists(int Order) { return DOG_NOT_FOUND; }
int DogGetSerial(int Order, char *Serial) { Serial[0] = 0; return DOG_NOT_FOUND; }
/* DogChangePassword(Order, NewPass) and (Order, OldPass, NewPass) share this export */
int DogChangePassword(int Order, const char *a, const char *b) { return DOG_NOT_FOUND; }
int DogCreateFile(int Order, int FileId) { return DOG_NOT_FOUND; }
int DogDeleteFile(int Order, int FileId) { return DOG_NOT_FOUND; }
int DogVerifyPassword(int Order, const char *Password, int *VerifyCount) { *VerifyCount = 0; return DOG_NOT_FOUND; }
int DogChangeOrder(int Order, int NewOrder) { return DOG_NOT_FOUND; }
/* DogReadData(Order, FileId, Data) and (Order, Data) share this export: nothing is written */
int DogReadData(int Order, long a, char *b) { return DOG_NOT_FOUND; }
/* DogWriteData(Order, FileId, Data, len) and (Order, Data, len) share this export */
int DogWriteData(int Order, long a, long b, int len) { return DOG_NOT_FOUND; }
