/*
 * Oracle client stand-in: libclntsh.so, the library that Mono's System.Data.OracleClient loads
 * for "oci". No Oracle client or server can be had here, so the OCI calls that OracleClient
 * makes to connect, prepare and execute a statement, describe its columns, define and fetch the
 * rows, read the changed-row count, start, commit and roll back a transaction and report errors
 * are answered by SQLite, which commits each statement outside a transaction as it runs; the
 * connection string's Data Source names the SQLite database file.
 * Statements go to SQLite as they are. It is not an Oracle client; setting OCI_STANDIN_TRACE prints each call on stderr.
 */
#define _GNU_SOURCE
#include <sqlite3.h>
#include <stdarg.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>

#define OCI_SUCCESS 0
#define OCI_ERROR (-1)
#define OCI_INVALID_HANDLE (-2)
#define OCI_NO_DATA 100

/* Handle and descriptor types */
#define OCI_HTYPE_ENV 1
#define OCI_HTYPE_SVCCTX 3
#define OCI_HTYPE_STMT 4
#define OCI_HTYPE_SERVER 8
#define OCI_DTYPE_PARAM 53

/* Attributes */
#define OCI_ATTR_DATA_SIZE 1
#define OCI_ATTR_DATA_TYPE 2
#define OCI_ATTR_NAME 4
#define OCI_ATTR_PRECISION 5
#define OCI_ATTR_SCALE 6
#define OCI_ATTR_IS_NULL 7
#define OCI_ATTR_SERVER 6
#define OCI_ATTR_ROW_COUNT 9
#define OCI_ATTR_PARAM_COUNT 18
#define OCI_ATTR_STMT_TYPE 24

/* External data types */
#define SQLT_CHR 1
#define SQLT_NUM 2
#define SQLT_STR 5
#define SQLT_BIN 23


typedef struct handle handle;

typedef struct {
    int type;      /* SQLT_ type the caller asked for */
    void *value;
    int size;
    short *ind;
    unsigned short *len;
} define_t;

typedef struct {
    sqlite3_value **cells; /* rows * columns copies of the fetched values */
    int rows, columns, at;
    char **names;
    int *kinds;            /* SQLITE_INTEGER, SQLITE_FLOAT, SQLITE_TEXT, SQLITE_BLOB */
    int *sizes;
} result_t;

struct handle {
    int htype;
    /* error */
    int code;
    char message[1024];
    /* server / service context */
    char *dblink;
    handle *server;
    sqlite3 *db;
    /* statement */
    char *sql;
    result_t result;
    define_t *defines;
    int changes;
    /* parameter descriptor */
    handle *stmt;
    int column;
};

static int tracing = -1;

static void trace(const char *fmt, ...)
{
    va_list ap;
    if (tracing < 0)
        tracing = getenv("OCI_STANDIN_TRACE") != NULL;
    if (!tracing)
        return;
    va_start(ap, fmt);
    fprintf(stderr, "oci: ");
    vfprintf(stderr, fmt, ap);
    fprintf(stderr, "\n");
    va_end(ap);
}

static handle *make(int htype)
{
    handle *h = calloc(1, sizeof *h);
    if (h != NULL)
        h->htype = htype;
    return h;
}

static int fail(handle *err, int code, const char *message)
{
    if (err != NULL) {
        err->code = code;
        snprintf(err->message, sizeof err->message, "ORA-%05d: %s", code, message);
    }
    trace("error %d %s", code, message);
    return OCI_ERROR;
}

static void clear_result(result_t *r)
{
    for (int i = 0; i < r->rows * r->columns; i++)
        sqlite3_value_free(r->cells[i]);
    for (int i = 0; i < r->columns; i++)
        free(r->names[i]);
    free(r->cells);
    free(r->names);
    free(r->kinds);
    free(r->sizes);
    memset(r, 0, sizeof *r);
}

int OCIEnvCreate(handle **envhpp, unsigned mode, void *ctxp, void *m, void *r, void *f, size_t xtramem, void **usrmempp)
{
    trace("OCIEnvCreate mode=%u", mode);
    *envhpp = make(OCI_HTYPE_ENV);
    return *envhpp ? OCI_SUCCESS : OCI_ERROR;
}

int OCIHandleAlloc(handle *parent, handle **hndlpp, unsigned type, size_t xtramem, void **usrmempp)
{
    trace("OCIHandleAlloc type=%u", type);
    *hndlpp = make(type);
    return *hndlpp ? OCI_SUCCESS : OCI_ERROR;
}

int OCIHandleFree(handle *h, unsigned type)
{
    trace("OCIHandleFree type=%u", type);
    if (h == NULL)
        return OCI_INVALID_HANDLE;
    if (h->htype == OCI_HTYPE_STMT) {
        clear_result(&h->result);
        free(h->defines);
        free(h->sql);
    }
    if (h->htype == OCI_HTYPE_SERVER)
        free(h->dblink);
    free(h);
    return OCI_SUCCESS;
}

int OCIDescriptorFree(handle *h, unsigned type)
{
    return OCIHandleFree(h, type);
}

int OCIServerAttach(handle *srv, handle *err, const char *dblink, int len, unsigned mode)
{
    trace("OCIServerAttach %.*s", len, dblink ? dblink : "");
    if (srv == NULL)
        return OCI_INVALID_HANDLE;
    if (dblink == NULL || len <= 0)
        return fail(err, 12154, "TNS:could not resolve the connect identifier specified");
    free(srv->dblink);
    srv->dblink = strndup(dblink, len);
    return OCI_SUCCESS;
}

int OCIServerDetach(handle *srv, handle *err, unsigned mode)
{
    trace("OCIServerDetach");
    return OCI_SUCCESS;
}

int OCIAttrSet(handle *h, unsigned htype, void *attr, unsigned size, unsigned attrtype, handle *err)
{
    trace("OCIAttrSet htype=%u attr=%u size=%u", htype, attrtype, size);
    if (h == NULL)
        return OCI_INVALID_HANDLE;
    if (htype == OCI_HTYPE_SVCCTX && attrtype == OCI_ATTR_SERVER)
        h->server = attr;
    return OCI_SUCCESS;
}

int OCISessionBegin(handle *svc, handle *err, handle *session, unsigned cred, unsigned mode)
{
    trace("OCISessionBegin");
    if (svc == NULL || svc->server == NULL || svc->server->dblink == NULL)
        return fail(err, 12154, "TNS:could not resolve the connect identifier specified");
    if (sqlite3_open_v2(svc->server->dblink, &svc->db, SQLITE_OPEN_READWRITE | SQLITE_OPEN_CREATE, NULL) != SQLITE_OK) {
        int r = fail(err, 12154, sqlite3_errmsg(svc->db));
        sqlite3_close(svc->db);
        svc->db = NULL;
        return r;
    }
    sqlite3_busy_timeout(svc->db, 30000);
    return OCI_SUCCESS;
}

int OCISessionEnd(handle *svc, handle *err, handle *session, unsigned mode)
{
    trace("OCISessionEnd");
    if (svc != NULL && svc->db != NULL) {
        sqlite3_close(svc->db);
        svc->db = NULL;
    }
    return OCI_SUCCESS;
}

int OCINlsGetInfo(handle *h, handle *err, char *buf, unsigned size, unsigned short item)
{
    trace("OCINlsGetInfo item=%u", item);
    /* Decimal and group separators, plain and monetary; numbers come back as text with these. */
    snprintf(buf, size, "%s", item == 45 || item == 87 ? "." : item == 46 || item == 88 ? "," : item == 55 ? "AL32UTF8" : "");
    return OCI_SUCCESS;
}

int OCIErrorGet(handle *h, unsigned recordno, char *sqlstate, int *errcodep, char *bufp, unsigned bufsize, unsigned type)
{
    trace("OCIErrorGet rec=%u", recordno);
    if (h == NULL)
        return OCI_INVALID_HANDLE;
    if (recordno != 1 || h->code == 0)
        return OCI_NO_DATA;
    *errcodep = h->code;
    if (bufp != NULL && bufsize > 0)
        snprintf(bufp, bufsize, "%s", h->message);
    return OCI_SUCCESS;
}

/* UTF-8 text in, UTF-16 out; the sizes count characters. */
int OCICharSetToUnicode(handle *svc, uint16_t *dst, unsigned dstlen, const unsigned char *src, unsigned srclen, long *rsize)
{
    unsigned n = 0;
    for (unsigned i = 0; i < srclen; ) {
        unsigned c = src[i++];
        if (c >= 0xF0 && i + 2 < srclen + 0) {
            c = (c & 7) << 18 | (src[i] & 63) << 12 | (src[i + 1] & 63) << 6 | (src[i + 2] & 63);
            i += 3;
        } else if (c >= 0xE0 && i + 1 < srclen) {
            c = (c & 15) << 12 | (src[i] & 63) << 6 | (src[i + 1] & 63);
            i += 2;
        } else if (c >= 0xC0 && i < srclen) {
            c = (c & 31) << 6 | (src[i] & 63);
            i += 1;
        }
        if (c >= 0x10000) {
            if (dst != NULL && n + 1 < dstlen) {
                dst[n] = 0xD800 | ((c - 0x10000) >> 10);
                dst[n + 1] = 0xDC00 | ((c - 0x10000) & 0x3FF);
            }
            n += 2;
        } else {
            if (dst != NULL && n < dstlen)
                dst[n] = c;
            n++;
        }
    }
    if (rsize != NULL)
        *rsize = n;
    return OCI_SUCCESS;
}

/* UTF-16 in, UTF-8 out; the sizes count bytes out and characters in. */
int OCIUnicodeToCharSet(handle *svc, unsigned char *dst, unsigned dstlen, const uint16_t *src, unsigned srclen, long *rsize)
{
    unsigned n = 0;
    for (unsigned i = 0; i < srclen; i++) {
        unsigned c = src[i];
        unsigned char b[4];
        int k;
        if (c >= 0xD800 && c < 0xDC00 && i + 1 < srclen) {
            c = 0x10000 + ((c - 0xD800) << 10) + (src[++i] - 0xDC00);
        }
        if (c < 0x80) { b[0] = c; k = 1; }
        else if (c < 0x800) { b[0] = 0xC0 | c >> 6; b[1] = 0x80 | (c & 63); k = 2; }
        else if (c < 0x10000) { b[0] = 0xE0 | c >> 12; b[1] = 0x80 | (c >> 6 & 63); b[2] = 0x80 | (c & 63); k = 3; }
        else { b[0] = 0xF0 | c >> 18; b[1] = 0x80 | (c >> 12 & 63); b[2] = 0x80 | (c >> 6 & 63); b[3] = 0x80 | (c & 63); k = 4; }
        for (int j = 0; j < k; j++, n++)
            if (dst != NULL && n < dstlen)
                dst[n] = b[j];
    }
    if (rsize != NULL)
        *rsize = n;
    return OCI_SUCCESS;
}

int OCIStmtPrepare(handle *stmt, handle *err, const char *text, unsigned len, unsigned language, unsigned mode)
{
    trace("OCIStmtPrepare %.*s", len, text);
    if (stmt == NULL)
        return OCI_INVALID_HANDLE;
    free(stmt->sql);
    stmt->sql = strndup(text, len);
    clear_result(&stmt->result);
    free(stmt->defines);
    stmt->defines = NULL;
    return OCI_SUCCESS;
}

static int statement_type(const char *sql)
{
    static const char *words[] = { "select", "update", "delete", "insert", "create", "drop", "alter", "begin", "declare" };
    while (*sql == ' ' || *sql == '\t' || *sql == '\r' || *sql == '\n' || *sql == '(')
        sql++;
    for (int i = 0; i < 9; i++)
        if (strncasecmp(sql, words[i], strlen(words[i])) == 0)
            return i + 1;
    return 0;
}

int OCIStmtExecute(handle *svc, handle *stmt, handle *err, unsigned iters, unsigned rowoff, void *snap_in, void *snap_out, unsigned mode)
{
    sqlite3_stmt *s;
    result_t *r;
    int rc, capacity = 0;
    trace("OCIStmtExecute iters=%u mode=%u", iters, mode);
    if (svc == NULL || stmt == NULL || svc->db == NULL || stmt->sql == NULL)
        return OCI_INVALID_HANDLE;
    r = &stmt->result;
    clear_result(r);
    if (sqlite3_prepare_v2(svc->db, stmt->sql, -1, &s, NULL) != SQLITE_OK)
        return fail(err, 20000, sqlite3_errmsg(svc->db));
    r->columns = sqlite3_column_count(s);
    r->names = calloc(r->columns + 1, sizeof(char *));
    r->kinds = calloc(r->columns + 1, sizeof(int));
    r->sizes = calloc(r->columns + 1, sizeof(int));
    for (int c = 0; c < r->columns; c++) {
        const char *decl = sqlite3_column_decltype(s, c);
        r->names[c] = strdup(sqlite3_column_name(s, c));
        r->kinds[c] = decl == NULL ? SQLITE_NULL
            : strcasestr(decl, "int") ? SQLITE_INTEGER
            : strcasestr(decl, "num") || strcasestr(decl, "real") || strcasestr(decl, "floa") || strcasestr(decl, "doub") ? SQLITE_FLOAT
            : strcasestr(decl, "blob") || strcasestr(decl, "raw") ? SQLITE_BLOB : SQLITE_TEXT;
        r->sizes[c] = 1;
    }
    /* All rows are read now, so that each column's type and size are known before the caller
       describes it. */
    while ((rc = sqlite3_step(s)) == SQLITE_ROW) {
        if (r->rows == capacity) {
            capacity = capacity ? capacity * 2 : 16;
            r->cells = realloc(r->cells, sizeof(sqlite3_value *) * capacity * r->columns);
        }
        for (int c = 0; c < r->columns; c++) {
            sqlite3_value *v = sqlite3_value_dup(sqlite3_column_value(s, c));
            int t = sqlite3_value_type(v), size = sqlite3_value_bytes(v);
            r->cells[r->rows * r->columns + c] = v;
            if (t != SQLITE_NULL) {
                if (r->kinds[c] == SQLITE_NULL || (r->kinds[c] == SQLITE_INTEGER && t == SQLITE_FLOAT))
                    r->kinds[c] = t;
                else if (r->kinds[c] != t && !(r->kinds[c] == SQLITE_FLOAT && t == SQLITE_INTEGER))
                    r->kinds[c] = SQLITE_TEXT;
            }
            if (size > r->sizes[c])
                r->sizes[c] = size;
        }
        r->rows++;
    }
    /* Only UPDATE, DELETE and INSERT change rows; SQLite keeps the count of the last of them. */
    stmt->changes = statement_type(stmt->sql) >= 2 && statement_type(stmt->sql) <= 4 ? sqlite3_changes(svc->db) : 0;
    if (rc != SQLITE_DONE) {
        int result = fail(err, 20000, sqlite3_errmsg(svc->db));
        sqlite3_finalize(s);
        clear_result(r);
        return result;
    }
    sqlite3_finalize(s);
    for (int c = 0; c < r->columns; c++)
        if (r->kinds[c] == SQLITE_NULL)
            r->kinds[c] = SQLITE_TEXT;
    return OCI_SUCCESS;
}

/* A transaction holds SQLite's write lock from its start, so transactions of several connections
   run one after another, as serializable ones do. */
static int transaction(handle *svc, handle *err, const char *sql)
{
    trace("%s", sql);
    if (svc == NULL || svc->db == NULL)
        return OCI_INVALID_HANDLE;
    if (sqlite3_exec(svc->db, sql, NULL, NULL, NULL) != SQLITE_OK)
        return fail(err, 20000, sqlite3_errmsg(svc->db));
    return OCI_SUCCESS;
}

int OCITransStart(handle *svc, handle *err, unsigned timeout, unsigned flags)
{
    return transaction(svc, err, "BEGIN IMMEDIATE");
}

int OCITransCommit(handle *svc, handle *err, unsigned flags)
{
    return transaction(svc, err, "COMMIT");
}

int OCITransRollback(handle *svc, handle *err, unsigned flags)
{
    return transaction(svc, err, "ROLLBACK");
}

int OCIParamGet(handle *h, unsigned htype, handle *err, handle **parmdpp, unsigned pos)
{
    trace("OCIParamGet pos=%u", pos);
    if (h == NULL || pos < 1 || (int)pos > h->result.columns)
        return fail(err, 24334, "no descriptor for this position");
    *parmdpp = make(OCI_DTYPE_PARAM);
    (*parmdpp)->stmt = h;
    (*parmdpp)->column = pos - 1;
    return OCI_SUCCESS;
}

static void put(void *attr, int *sizep, long value, int size)
{
    if (size == 1) *(uint8_t *)attr = (uint8_t)value;
    else if (size == 2) *(uint16_t *)attr = (uint16_t)value;
    else *(uint32_t *)attr = (uint32_t)value;
    if (sizep != NULL)
        *sizep = size;
}

int OCIAttrGet(handle *h, unsigned htype, void *attr, int *sizep, unsigned attrtype, handle *err)
{
    trace("OCIAttrGet htype=%u attr=%u", htype, attrtype);
    if (h == NULL)
        return OCI_INVALID_HANDLE;
    if (htype == OCI_HTYPE_STMT) {
        switch (attrtype) {
        case OCI_ATTR_STMT_TYPE: put(attr, sizep, statement_type(h->sql ? h->sql : ""), 2); return OCI_SUCCESS;
        case OCI_ATTR_PARAM_COUNT: put(attr, sizep, h->result.columns, 4); return OCI_SUCCESS;
        case OCI_ATTR_ROW_COUNT: put(attr, sizep, h->result.columns ? h->result.at : h->changes, 4); return OCI_SUCCESS;
        }
    } else if (htype == OCI_DTYPE_PARAM) {
        result_t *r = &h->stmt->result;
        int kind = r->kinds[h->column];
        switch (attrtype) {
        case OCI_ATTR_DATA_TYPE: put(attr, sizep, kind == SQLITE_TEXT ? SQLT_CHR : kind == SQLITE_BLOB ? SQLT_BIN : SQLT_NUM, 2); return OCI_SUCCESS;
        case OCI_ATTR_DATA_SIZE: put(attr, sizep, kind == SQLITE_TEXT || kind == SQLITE_BLOB ? r->sizes[h->column] : 22, 2); return OCI_SUCCESS;
        case OCI_ATTR_PRECISION: put(attr, sizep, kind == SQLITE_INTEGER ? 38 : 0, 2); return OCI_SUCCESS;
        case OCI_ATTR_SCALE: put(attr, sizep, kind == SQLITE_INTEGER ? 0 : -127, 1); return OCI_SUCCESS;
        case OCI_ATTR_IS_NULL: put(attr, sizep, 1, 1); return OCI_SUCCESS;
        case OCI_ATTR_NAME:
            *(char **)attr = r->names[h->column];
            if (sizep != NULL)
                *sizep = strlen(r->names[h->column]);
            return OCI_SUCCESS;
        }
    }
    put(attr, sizep, 0, 4);
    return OCI_SUCCESS;
}

int OCIDefineByPos(handle *stmt, handle **defnpp, handle *err, unsigned pos, void *valuep, int value_sz, unsigned dty, short *indp, unsigned short *rlenp, void *rcodep, unsigned mode)
{
    trace("OCIDefineByPos pos=%u size=%d dty=%u", pos, value_sz, dty);
    if (stmt == NULL || pos < 1 || (int)pos > stmt->result.columns)
        return fail(err, 1007, "variable not in select list");
    if (stmt->defines == NULL)
        stmt->defines = calloc(stmt->result.columns, sizeof(define_t));
    define_t *d = &stmt->defines[pos - 1];
    d->type = dty;
    d->value = valuep;
    d->size = value_sz;
    d->ind = indp;
    d->len = rlenp;
    if (defnpp != NULL)
        *defnpp = stmt;
    return OCI_SUCCESS;
}

static void fill(define_t *d, sqlite3_value *v)
{
    int t = sqlite3_value_type(v);
    unsigned len = 0;
    if (d->ind != NULL)
        *d->ind = t == SQLITE_NULL ? -1 : 0;
    if (t == SQLITE_NULL || d->value == NULL) {
        if (d->len != NULL)
            *d->len = 0;
        return;
    }
    /* Every column is defined as text: numbers go out in SQLite's text form, which the caller
       parses with the separators above. SQLT_STR also gets a closing NUL. */
    const unsigned char *text = d->type == SQLT_BIN ? sqlite3_value_blob(v) : sqlite3_value_text(v);
    len = sqlite3_value_bytes(v);
    if (len > (unsigned)d->size)
        len = d->size;
    if (d->type == SQLT_STR && len == (unsigned)d->size && len > 0)
        len--;
    memcpy(d->value, text, len);
    if (d->type == SQLT_STR)
        ((char *)d->value)[len] = 0;
    if (d->len != NULL)
        *d->len = len;
}

int OCIStmtFetch(handle *stmt, handle *err, unsigned nrows, unsigned short orientation, unsigned mode)
{
    result_t *r;
    trace("OCIStmtFetch");
    if (stmt == NULL)
        return OCI_INVALID_HANDLE;
    r = &stmt->result;
    if (r->at >= r->rows)
        return OCI_NO_DATA;
    for (int c = 0; stmt->defines != NULL && c < r->columns; c++)
        fill(&stmt->defines[c], r->cells[r->at * r->columns + c]);
    r->at++;
    return OCI_SUCCESS;
}

