/*
 * Stand-in for ludp.dll, the usage-analytics SDK that src/LudpNativeMethods.cs imports.
 * Analytics is not rebuilt: nothing is sent anywhere. initialize2 takes the config and
 * trackEvent2 reads the event's pairs; both return 0, or -1 for a call before initialize2 or a
 * config or event that cannot be read.
 * Only the exports that LudpService calls. Strings are UTF-16 (CharSet.Unicode); the pairs'
 * keys and values are BSTRs.
 */
#include <stdint.h>

#ifdef _WIN32
#define LUDP_API __declspec(dllexport)
#define LUDP_CALL __stdcall
#else
#define LUDP_API __attribute__((visibility("default")))
#define LUDP_CALL
#endif

typedef uint16_t wchar16;

typedef struct {
    wchar16 AppToken[260];
    wchar16 AppVersionName[260];
    uint32_t AppVersionCode;
    int32_t CustomProxy;
    int32_t LogLevel;
    uint32_t CacheMaxSize;
} LUDP_CONFIG;

typedef struct {
    const wchar16 *Key;
    const wchar16 *Value;
} ParamPair;

static int initialized;

LUDP_API int LUDP_CALL initialize2(void *hWnd, const LUDP_CONFIG *config)
{
    (void)hWnd;
    if (!config || !config->AppToken[0])
        return -1;
    initialized = 1;
    return 0;
}

/* a BSTR's byte length stands in the 4 bytes before it; NULL is the empty BSTR */
static int is_bstr(const wchar16 *s)
{
    return !s || s[((const uint32_t *)s)[-1] / 2] == 0;
}

LUDP_API int LUDP_CALL trackEvent2(const wchar16 *sCategory, const wchar16 *sAction, const wchar16 *sLabel,
    int iValue, int iPairCount, const ParamPair *pPairs)
{
    (void)sLabel;
    (void)iValue;
    if (!initialized || !sCategory || !sAction || iPairCount < 0 || (iPairCount > 0 && !pPairs))
        return -1;
    for (int i = 0; i < iPairCount; i++) {
        if (!pPairs[i].Key || !is_bstr(pPairs[i].Key) || !is_bstr(pPairs[i].Value))
            return -1;
    }
    return 0;
}
