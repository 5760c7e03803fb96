/*
 * Stand-in for the maker's native brand library (brandyexu-19.0.dll, brandyexu-18.0.dll,
 * brandyexbu-18.0.dll, brandyexu-lite-17.0.dll): the build compiles this one source under each of
 * those names. It exports what 007 BrandyMgr.cs, 010 Tools/BrandyMgr.cs and BrandyMgr_blu.cs,
 * 008 BrandyManager.cs and stubs/libs BrandyManagerLite.cs P/Invoke, with their signatures: byte
 * results (nonzero = done), BOOL as int, strings as UTF-16 buffers with their capacity in chars.
 *
 * Answers come from the environment:
 *   BRAND_INSTALL_DIR  install root (default <folder of this library>/../install)
 *   BRAND_DATA_DIR     writable data root (default <folder of this library>/../data)
 *   BRAND_LANG (en-GB), BRAND_ID (1), BRAND_COMPONENT (2 = car), BRAND_PLATFORM (2 = PC),
 *   BRAND_ACTIVETYPE (0 = plus), BRAND_INSTALLTYPE (4 = unique), BRAND_FLEET (1 = Europe).
 * A folder id is 0xAGS: area A (0 install root, 1 data root, 2 SD under the install root),
 * component G (0 the current one, 1 common, 2 car, 3 truck, 4 bike, 5 agri, 6 marine) and
 * sub-folder or file S (the CSIDL_BRAND list of 007 BrandyMgr.cs). Data-root folders are created
 * when asked for, as an installed product has them.
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <limits.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <sys/stat.h>

typedef uint16_t wchar16;

static const char *component_names[] = { "unknown", "common", "car", "truck", "bike", "agri", "marine" };
static const char *install_subs[] = { NULL, "", "bin", "conf", "data", "lang", "skin/ini", "skin/images", "skin/xml" };
static const char *data_subs[] = { NULL, "", "bin", "conf", "data", "log", "temp", "lang",
                                   "CommonConfig.xml", "configurationWizard.xml", "data.xml", "reg.xml" };

static int env_num(const char *name, int fallback)
{
    const char *v = getenv(name);
    return (v && *v) ? (int)strtol(v, NULL, 0) : fallback;
}

static int component(void) { return env_num("BRAND_COMPONENT", 2); }
static int platform(void) { return env_num("BRAND_PLATFORM", 2); }

/* <folder of this library>/../<name>, or the variable when set. */
static void root(char *out, size_t size, const char *var, const char *name)
{
    const char *v = getenv(var);
    if (v && *v) {
        snprintf(out, size, "%s", v);
    } else {
        Dl_info info;
        char lib[PATH_MAX] = ".";
        if (dladdr((void *)root, &info) && info.dli_fname && realpath(info.dli_fname, lib)) {
            char *slash = strrchr(lib, '/');
            if (slash) *slash = 0;                       /* bin folder */
            slash = strrchr(lib, '/');
            if (slash && slash != lib) *slash = 0;       /* its parent */
        }
        snprintf(out, size, "%s/%s", lib, name);
    }
    size_t n = strlen(out);
    while (n > 1 && out[n - 1] == '/') out[--n] = 0;
}

static void make_dirs(const char *path)
{
    char tmp[PATH_MAX];
    snprintf(tmp, sizeof tmp, "%s", path);
    for (char *p = tmp + 1; *p; p++) {
        if (*p == '/') { *p = 0; mkdir(tmp, 0777); *p = '/'; }
    }
    mkdir(tmp, 0777);
}

/* UTF-8 to UTF-16 with the terminating zero; 0 when it does not fit. */
static unsigned char put(wchar16 *dst, int len, const char *src)
{
    const unsigned char *s = (const unsigned char *)src;
    int i = 0;
    if (!dst || len <= 0) return 0;
    while (*s) {
        uint32_t c = *s++;
        int more = c >= 0xF0 ? 3 : c >= 0xE0 ? 2 : c >= 0xC0 ? 1 : 0;
        if (more) c &= 0x3F >> more;
        while (more-- > 0 && (*s & 0xC0) == 0x80) c = (c << 6) | (*s++ & 0x3F);
        if (c >= 0x10000) {
            if (i + 2 >= len) return 0;
            c -= 0x10000;
            dst[i++] = (wchar16)(0xD800 + (c >> 10));
            dst[i++] = (wchar16)(0xDC00 + (c & 0x3FF));
        } else {
            if (i + 1 >= len) return 0;
            dst[i++] = (wchar16)c;
        }
    }
    dst[i] = 0;
    return 1;
}

/* UTF-16 to UTF-8 (for the strings the callers hand in). */
static void get(char *dst, size_t size, const wchar16 *src)
{
    size_t i = 0;
    for (; src && *src && i + 4 < size; src++) {
        uint32_t c = *src;
        if (c >= 0xD800 && c < 0xDC00 && src[1] >= 0xDC00 && src[1] < 0xE000)
            c = 0x10000 + ((c - 0xD800) << 10) + (*++src - 0xDC00);
        if (c < 0x80) dst[i++] = (char)c;
        else if (c < 0x800) { dst[i++] = (char)(0xC0 | (c >> 6)); dst[i++] = (char)(0x80 | (c & 0x3F)); }
        else if (c < 0x10000) { dst[i++] = (char)(0xE0 | (c >> 12)); dst[i++] = (char)(0x80 | ((c >> 6) & 0x3F)); dst[i++] = (char)(0x80 | (c & 0x3F)); }
        else { dst[i++] = (char)(0xF0 | (c >> 18)); dst[i++] = (char)(0x80 | ((c >> 12) & 0x3F)); dst[i++] = (char)(0x80 | ((c >> 6) & 0x3F)); dst[i++] = (char)(0x80 | (c & 0x3F)); }
    }
    dst[i] = 0;
}

static int brand_path(int id, char *out, size_t size)
{
    int area = id >> 8, group = (id >> 4) & 0xF, sub = id & 0xF;
    char base[PATH_MAX];
    const char *leaf;

    if (id < 0 || area > 2 || group >= (int)(sizeof component_names / sizeof *component_names))
        return 0;
    if (area == 1) {
        if (sub >= (int)(sizeof data_subs / sizeof *data_subs)) return 0;
        root(base, sizeof base, "BRAND_DATA_DIR", "data");
        leaf = data_subs[sub];
    } else {
        if (sub >= (int)(sizeof install_subs / sizeof *install_subs)) return 0;
        root(base, sizeof base, "BRAND_INSTALL_DIR", "install");
        if (area == 2) strncat(base, "/sd", sizeof base - strlen(base) - 1);
        leaf = install_subs[sub];
    }
    if (!leaf) {                                         /* the root itself */
        if (group) return 0;
        snprintf(out, size, "%s", base);
        return 1;
    }
    int comp = group ? group : component();
    if (comp < 0 || comp >= (int)(sizeof component_names / sizeof *component_names)) return 0;
    snprintf(out, size, "%s/%s%s%s", base, component_names[comp], *leaf ? "/" : "", leaf);
    if (area == 1) {
        if (strchr(leaf, '.')) {                         /* a file: make its folder */
            char dir[PATH_MAX];
            snprintf(dir, sizeof dir, "%s/%s", base, component_names[comp]);
            make_dirs(dir);
        } else {
            make_dirs(out);
        }
    }
    return 1;
}

unsigned char GetBrandPath(int csidl, wchar16 *dst, int len)
{
    char path[PATH_MAX];
    return brand_path(csidl, path, sizeof path) ? put(dst, len, path) : 0;
}

unsigned char GetID(unsigned char *id) { *id = (unsigned char)env_num("BRAND_ID", 1); return 1; }
unsigned char GetComponent(unsigned char *c) { *c = (unsigned char)component(); return 1; }
unsigned char GetPlatform(unsigned char *p) { *p = (unsigned char)platform(); return 1; }
unsigned char GetActiveProductType(unsigned char *t) { *t = (unsigned char)env_num("BRAND_ACTIVETYPE", 0); return 1; }
unsigned char GetInstallProductType(unsigned char *t) { *t = (unsigned char)env_num("BRAND_INSTALLTYPE", 4); return 1; }
unsigned char GetVehicleFleetType(unsigned char *t) { *t = (unsigned char)env_num("BRAND_FLEET", 1); return 1; }

/* Gas compliance follows the platform: Multipegaso (4) for the first apparatus, Multipegaso2 (6) for 2.0. */
unsigned char IsMpGasCompliant(unsigned char *c) { *c = platform() == 4; return 1; }
unsigned char IsMp2GasCompliant(unsigned char *c) { *c = platform() == 6; return 1; }
int IsMpGas2Compliant(unsigned char *c) { *c = platform() == 6; return 1; }

/* The PC product is installed in one place, never split on an SD card. */
int IsSplitInstallation(unsigned char *split) { *split = 0; return 1; }

int FreeResources(void) { return 1; }

unsigned char GetComponentName(wchar16 *dst, int len)
{
    int c = component();
    if (c < 0 || c >= (int)(sizeof component_names / sizeof *component_names)) return 0;
    return put(dst, len, component_names[c]);
}

unsigned char GetLang(wchar16 *dst, int len)
{
    const char *lang = getenv("BRAND_LANG");
    return put(dst, len, lang && *lang ? lang : "en-GB");
}

unsigned char GetFirstLang(wchar16 *dst, int len) { return GetLang(dst, len); }

unsigned char GetDescription(wchar16 *dst, int len)
{
    char text[64];
    int c = component();
    snprintf(text, sizeof text, "BRAND_ID_%d %s", env_num("BRAND_ID", 1),
             c >= 0 && c < (int)(sizeof component_names / sizeof *component_names) ? component_names[c] : "unknown");
    return put(dst, len, text);
}

/* The brand's registry key, below HKLM\SOFTWARE. */
unsigned char GetRegistryKey(wchar16 *dst, int len)
{
    char text[32];
    snprintf(text, sizeof text, "BRAND_ID_%d", env_num("BRAND_ID", 1));
    return put(dst, len, text);
}

/* The logo is <install>/common/skin/images/logo_<brand id>.png. */
unsigned char GetLogo(wchar16 *dst, int len)
{
    char dir[PATH_MAX], path[PATH_MAX + 32];
    if (!brand_path(0x017, dir, sizeof dir)) return 0;
    snprintf(path, sizeof path, "%s/logo_%d.png", dir, env_num("BRAND_ID", 1));
    return put(dst, len, path);
}

unsigned char GetLogoEx(wchar16 *dst, int len) { return GetLogo(dst, len); }

/* Colours as Win32 COLORREF: black text on white. */
unsigned char GetClockColor(uint32_t *text, uint32_t *back) { *text = 0x000000; *back = 0xFFFFFF; return 1; }

/*
 * The path of the brand file is not needed here: the answers come from the environment. The
 * string comes back as a copy of its own, since the marshaller frees what the pointer holds.
 */
unsigned char SetPath(wchar16 **path)
{
    size_t n = 0;
    if (!path || !*path) return 0;
    while ((*path)[n]) n++;
    wchar16 *copy = malloc((n + 1) * sizeof *copy);
    if (!copy) return 0;
    memcpy(copy, *path, (n + 1) * sizeof *copy);
    *path = copy;
    return 1;
}

/*
 * Localized instrument names: lines "instrument=name" in
 * <install>/common/lang/instruments_<lang>.inf, else in the en-GB file.
 */
static int lookup_name(const char *dir, const char *lang, const char *key, char *out, size_t size)
{
    char file[PATH_MAX + 64], line[1024];
    snprintf(file, sizeof file, "%s/instruments_%s.inf", dir, lang);
    FILE *f = fopen(file, "r");
    if (!f) return 0;
    size_t klen = strlen(key);
    int found = 0;
    while (!found && fgets(line, sizeof line, f)) {
        line[strcspn(line, "\r\n")] = 0;
        if (strncasecmp(line, key, klen) == 0 && line[klen] == '=') {
            snprintf(out, size, "%s", line + klen + 1);
            found = 1;
        }
    }
    fclose(f);
    return found;
}

unsigned char GetInstrumentLangName(const wchar16 *instrument, const wchar16 *lang, wchar16 *dst, int len)
{
    char dir[PATH_MAX], key[256], lng[64], name[1024];
    if (!brand_path(0x015, dir, sizeof dir)) return 0;
    get(key, sizeof key, instrument);
    get(lng, sizeof lng, lang);
    if (!*key) return 0;
    if (lookup_name(dir, lng, key, name, sizeof name) || lookup_name(dir, "en-GB", key, name, sizeof name))
        return put(dst, len, name);
    return 0;
}
