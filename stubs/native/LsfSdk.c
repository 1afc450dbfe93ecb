/*
 * Stand-in for LsfSdk.dll, the account sign-in SDK that src/LsfNativeMethod.cs imports.
 * Sign-in is not rebuilt: Login signs in the user this machine runs as and calls the login
 * callback; Logout signs out and calls the logout callback. The user id, name, nickname, ST and
 * head portrait answer for the signed-in user, or NULL with a GetLsfLastError text.
 * Only the exports that LoginService calls. Strings come in as UTF-16 (LPWStr) and go out as
 * narrow text that this library owns.
 */
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <time.h>

#ifdef _WIN32
#define LSF_API __declspec(dllexport)
#define LSF_CALL __stdcall
#else
#define LSF_API __attribute__((visibility("default")))
#define LSF_CALL
#endif

typedef uint16_t wchar16; /* LPWStr is UTF-16 on every platform */
typedef void (LSF_CALL *LOGIN_CALLBACK)(const char *message, int errorCode);
typedef void (LSF_CALL *LOGOUT_CALLBACK)(int errorCode);
typedef void (LSF_CALL *BIND_CALLBACK)(const char *cJson);

enum { LSF_ONLINE = 1, LSF_OFFLINE = 2 };

static LOGIN_CALLBACK login_listener;
static LOGOUT_CALLBACK logout_listener;
static int signed_in;
static char user_name[256];
static char user_id[32];
static char st[64];
static char last_error[128] = "";

static const char *fail(const char *text)
{
    snprintf(last_error, sizeof last_error, "%s", text);
    return NULL;
}

static const char *answer(const char *value)
{
    return signed_in ? value : fail("no user is signed in");
}

/* NULL unless a user is signed in and st is that user's ST */
static const char *answer_for_st(const wchar16 *token, const char *value)
{
    if (!signed_in)
        return fail("no user is signed in");
    for (int i = 0;; i++) {
        if (!token || token[i] != (unsigned char)st[i])
            return fail("the ST is not valid");
        if (st[i] == '\0')
            return value;
    }
}

LSF_API int LSF_CALL Init(const wchar16 *realm, LOGIN_CALLBACK login, LOGOUT_CALLBACK logout, BIND_CALLBACK bind)
{
    (void)realm;
    (void)bind;
    login_listener = login;
    logout_listener = logout;
    return 0;
}

LSF_API int LSF_CALL GetLoginStatus(const wchar16 *realm)
{
    (void)realm;
    return signed_in ? LSF_ONLINE : LSF_OFFLINE;
}

LSF_API int LSF_CALL Login(const wchar16 *realm, intptr_t parentWindow, LOGIN_CALLBACK callback, const void *loginOptions)
{
    (void)realm;
    (void)parentWindow;
    (void)loginOptions;
    const char *name = getenv("USER");
    if (!name || !*name)
        name = getenv("USERNAME");
    if (!name || !*name)
        name = getenv("LOGNAME");
    if (!name || !*name)
        name = "user";
    snprintf(user_name, sizeof user_name, "%s", name);

    uint32_t hash = 2166136261u; /* FNV-1a of the name: the same user keeps the same id */
    for (const char *c = user_name; *c; c++)
        hash = (hash ^ (unsigned char)*c) * 16777619u;
    snprintf(user_id, sizeof user_id, "%u", (unsigned)hash);
    snprintf(st, sizeof st, "ST-%s-%lx", user_id, (unsigned long)time(NULL));
    signed_in = 1;
    last_error[0] = '\0';

    LOGIN_CALLBACK listener = callback ? callback : login_listener;
    if (listener)
        listener("login success", 0);
    return 0;
}

LSF_API int LSF_CALL Logout(const wchar16 *realm, LOGOUT_CALLBACK callback)
{
    (void)realm;
    signed_in = 0;
    st[0] = '\0';
    LOGOUT_CALLBACK listener = callback ? callback : logout_listener;
    if (listener)
        listener(0);
    return 0;
}

LSF_API const char *LSF_CALL GetST(const wchar16 *realm, int usecache)
{
    (void)realm;
    (void)usecache;
    return answer(st);
}

LSF_API const char *LSF_CALL GetLsfUserName(const wchar16 *realm)
{
    (void)realm;
    return answer(user_name);
}

LSF_API const char *LSF_CALL GetLsfUserId(const wchar16 *realm)
{
    (void)realm;
    return answer(user_id);
}

LSF_API const char *LSF_CALL GetNickName(const wchar16 *realm, const wchar16 *token)
{
    (void)realm;
    return answer_for_st(token, user_name);
}

/* the machine's user has no portrait: an empty URL */
LSF_API const char *LSF_CALL GetHeadPortrait(const wchar16 *realm, const wchar16 *token)
{
    (void)realm;
    return answer_for_st(token, "");
}

/* the user center is the SDK's own window; there is none to open here */
LSF_API int LSF_CALL OpenUserCenter(void)
{
    return answer("") ? 0 : -1;
}

LSF_API const char *LSF_CALL GetLsfLastError(void)
{
    return last_error;
}
