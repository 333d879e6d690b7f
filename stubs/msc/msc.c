/*
 * Stand-in for the speech engine msc.dll that iFlyDotNet.iFlyISR calls, built on PocketSphinx from
 * Debian (its US English model): the audio written to a session is decoded as it comes, speech and
 * its end are found by the decoder's voice detection, and the words heard come back as result
 * text. Only the calls that iFlyISR makes are here. Session parameters: "sample_rate" must be
 * 16000 (the model's rate); every other key is ignored. Error codes are this library's own.
 */
#include <pocketsphinx.h>
#include <pthread.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

#define MSP_SUCCESS 0
#define ERR_NOT_INIT 1      /* QISRInit was not called, or QISRFini was */
#define ERR_INVALID_SESSION 2
#define ERR_INVALID_PARAM 3
#define ERR_ENGINE 4
#define ERR_AUDIO_ENDED 5   /* audio written after the last sample */

/* Audio status bits and endpoint / recognition states, numbered as iFlyISR's enums. */
#define AUDIO_SAMPLE_LAST 0x04
#define EP_LOOKING_FOR_SPEECH 0
#define EP_IN_SPEECH 1
#define EP_AFTER_SPEECH 3
#define REC_SUCCESS 0
#define REC_INCOMPLETE 2
#define REC_SPEECH_COMPLETE 5

#ifndef MODELDIR
#define MODELDIR "/usr/share/pocketsphinx/model"
#endif

typedef struct session {
    char id[32];
    ps_decoder_t *ps;
    int in_utt;       /* an utterance is open in the decoder */
    int heard;        /* speech was heard in the open utterance */
    int ep;
    int last;         /* the last audio was written */
    char *pending;    /* text decoded and not yet returned */
    char *returned;   /* the text last returned, valid until the next call */
    int pieces;
    struct session *next;
} SESSION;

static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;
static int initialised;
static int next_id;
static SESSION *sessions;
static ps_decoder_t *spare; /* a decoder kept from an ended session: loading the model is slow */

static SESSION *find(const char *id)
{
    for (SESSION *s = sessions; id != NULL && s != NULL; s = s->next)
        if (strcmp(s->id, id) == 0)
            return s;
    return NULL;
}

static void append(SESSION *s, const char *text)
{
    size_t have = s->pending ? strlen(s->pending) : 0;
    char *p;
    if (text == NULL || *text == '\0')
        return;
    p = realloc(s->pending, have + strlen(text) + 2);
    if (p == NULL)
        return;
    s->pending = p;
    sprintf(p + have, "%s%s", s->pieces++ ? " " : "", text);
}

/* Ends the open utterance and keeps the words it heard. */
static void end_utterance(SESSION *s)
{
    if (!s->in_utt)
        return;
    ps_end_utt(s->ps);
    s->in_utt = 0;
    if (s->heard)
        append(s, ps_get_hyp(s->ps, NULL));
    s->heard = 0;
}

int QISRInit(const char *configs)
{
    (void)configs;
    pthread_mutex_lock(&lock);
    initialised = 1;
    pthread_mutex_unlock(&lock);
    return MSP_SUCCESS;
}

const char *QISRSessionBegin(const char *grammarList, const char *params, int *errorCode)
{
    const char *rate, *id = NULL;
    SESSION *s;
    int err = MSP_SUCCESS;
    (void)grammarList;
    pthread_mutex_lock(&lock);
    if (!initialised)
        err = ERR_NOT_INIT;
    else if (params != NULL && (rate = strstr(params, "sample_rate")) != NULL
             && atoi(rate + strspn(rate + 11, " =") + 11) != 16000)
        err = ERR_INVALID_PARAM;
    else if ((s = calloc(1, sizeof *s)) == NULL)
        err = ERR_ENGINE;
    else {
        if (spare != NULL) {
            s->ps = spare;
            spare = NULL;
        } else {
            cmd_ln_t *config = cmd_ln_init(NULL, ps_args(), TRUE,
                "-hmm", MODELDIR "/en-us/en-us",
                "-lm", MODELDIR "/en-us/en-us.lm.bin",
                "-dict", MODELDIR "/en-us/cmudict-en-us.dict",
                "-samprate", "16000", "-logfn", "/dev/null", NULL);
            s->ps = config ? ps_init(config) : NULL;
            if (config)
                cmd_ln_free_r(config);
        }
        if (s->ps == NULL) {
            free(s);
            err = ERR_ENGINE;
        } else {
            snprintf(s->id, sizeof s->id, "standin-%d", ++next_id);
            s->ep = EP_LOOKING_FOR_SPEECH;
            s->next = sessions;
            sessions = s;
            id = s->id; /* valid until the session ends */
        }
    }
    pthread_mutex_unlock(&lock);
    if (errorCode != NULL)
        *errorCode = err;
    return id;
}

int QISRAudioWrite(const char *sessionID, const void *waveData, unsigned int waveLen, int audioStatus, int *epStatus, int *recogStatus)
{
    SESSION *s;
    int err = MSP_SUCCESS;
    pthread_mutex_lock(&lock);
    if (!initialised)
        err = ERR_NOT_INIT;
    else if ((s = find(sessionID)) == NULL)
        err = ERR_INVALID_SESSION;
    else if (s->last)
        err = ERR_AUDIO_ENDED;
    else if (waveLen > 0 && waveData == NULL)
        err = ERR_INVALID_PARAM;
    else {
        const int16_t *samples = waveData;
        size_t count = waveLen / 2;
        /* Fed in 10 ms pieces, so that an utterance ends where the speaker stopped. */
        for (size_t at = 0; at < count; at += 160) {
            if (!s->in_utt) {
                ps_start_utt(s->ps);
                s->in_utt = 1;
            }
            ps_process_raw(s->ps, samples + at, count - at < 160 ? count - at : 160, FALSE, FALSE);
            if (ps_get_in_speech(s->ps)) {
                s->heard = 1;
                s->ep = EP_IN_SPEECH;
            } else if (s->heard) {
                /* The speaker stopped: this piece of speech is decoded and its text waits. A
                   sound that gave no words leaves the session looking for speech. */
                end_utterance(s);
                s->ep = s->pending ? EP_AFTER_SPEECH : EP_LOOKING_FOR_SPEECH;
            }
        }
        if (audioStatus & AUDIO_SAMPLE_LAST) {
            end_utterance(s);
            s->last = 1;
            s->ep = EP_AFTER_SPEECH;
        }
        if (epStatus != NULL)
            *epStatus = s->ep;
        if (recogStatus != NULL)
            *recogStatus = s->pending ? REC_SUCCESS : REC_INCOMPLETE;
    }
    pthread_mutex_unlock(&lock);
    return err;
}

const char *QISRGetResult(const char *sessionID, int *rsltStatus, int waitTime, int *errorCode)
{
    SESSION *s;
    const char *text = NULL;
    int err = MSP_SUCCESS;
    (void)waitTime;
    pthread_mutex_lock(&lock);
    if (!initialised)
        err = ERR_NOT_INIT;
    else if ((s = find(sessionID)) == NULL)
        err = ERR_INVALID_SESSION;
    else {
        free(s->returned);
        s->returned = s->pending;
        s->pending = NULL;
        text = s->returned;
        if (rsltStatus != NULL)
            *rsltStatus = s->last ? REC_SPEECH_COMPLETE : text ? REC_SUCCESS : REC_INCOMPLETE;
    }
    pthread_mutex_unlock(&lock);
    if (errorCode != NULL)
        *errorCode = err;
    return text;
}

static void end_session(SESSION *s)
{
    SESSION **p = &sessions;
    while (*p != s)
        p = &(*p)->next;
    *p = s->next;
    if (s->in_utt)
        ps_end_utt(s->ps);
    if (spare == NULL)
        spare = s->ps;
    else
        ps_free(s->ps);
    free(s->pending);
    free(s->returned);
    free(s);
}

int QISRSessionEnd(const char *sessionID, const char *hints)
{
    SESSION *s;
    int err = MSP_SUCCESS;
    (void)hints;
    pthread_mutex_lock(&lock);
    if (!initialised)
        err = ERR_NOT_INIT;
    else if ((s = find(sessionID)) == NULL)
        err = ERR_INVALID_SESSION;
    else
        end_session(s);
    pthread_mutex_unlock(&lock);
    return err;
}

int QISRFini(void)
{
    int err = MSP_SUCCESS;
    pthread_mutex_lock(&lock);
    if (!initialised)
        err = ERR_NOT_INIT;
    while (sessions != NULL)
        end_session(sessions);
    initialised = 0;
    pthread_mutex_unlock(&lock);
    return err;
}
