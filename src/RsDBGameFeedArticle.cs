using Newtonsoft.Json;
using System;
using ZenteDex.Network;

public class RsDBGameFeedArticle
{
    //"articleId" -> 게시물 아이디 : 문자열 (사용자ID + "-" + 20191025102036) + 
    public string articleId;
    //"authorId" -> 글쓴이 : 문자열 (사용자ID) +
    public string authorId;
    //"nickname" -> 닉네임 : 문자열 +
    public string nickname;
    //"level" -> 레벨 : 정수 +
    public int level = 0;
    //"state" -> 게시물 상태 : (0:정상,1:차단) + 
    public int state = 0;
    //"type" -> 게시물 종류 : (0:작은소식, 1:이벤트소식, 2:유저신청) + 
    public int type = 0;
    //"content" -> 내용 : 문자열 +
    public string content;
    //"categoryId" -> 카테고리 아이디 : 문자열 +
    public string categoryId;
    //"regDate" -> 작성일시 : datetime +
    public DateTime regDate = DateTime.MinValue;
    //"modDate" -> 수정일시 : datetime +
    public DateTime modDate = DateTime.MinValue;

    //"loveCount" -> 게시물 좋아요 수 : 정수 +
    public int loveCount = 0;
    //"commentCount" -> 게시물 댓글 수 : 정수 +
    public int commentCount = 0;

    //"openLevel" -> 공개설정 : (0:전체공개 , 12:고레벨유저 ,13:유저 본인) +
    public int openLevel = 0;
    //"pushStep" -> 푸시 진행상황 : 문자열 (0:초기 1:등록 2:진행중 3:완료) +
    public string pushStep;
    //"lang" -> 언어 : 문자열 +
    public string lang;
    //"imageUrl" -> 이미지 URL(일반 정보) : 문자열 +
    public string imageUrl;
    //"preferenceType" -> 유저의 글 좋아요 상태 : 문자열 - (0:무관심 1:좋아요 2:싫어요 3:신고) +
    public string preferenceType;
    //"commentYn" -> 유저의 글 댓글 여부 : 문자열 - (0:무관심 1:댓글 O) +
    public string commentYn;
    //"subscriptionState" -> 유저의 글 구독 상태 : 문자열 (0:무관심 1:구독O) +
    public string subscriptionState;

    //"bestComment" -> 베스트 댓글 사용자Id+date+content +
    public string bestComment;
    //"gameFeed" -> 게사물 게임 사용피드 +
    public string gameFeed;
    //"tag" -> 태그 의성 +
    public string tag;
    //"value1" -> 전달값1 +
    public string value1;
    //"value2" -> 전달값2 +
    public string value2;

    public RsDBGameFeedArticle()
    {
    }

    public RsDBGameFeedArticle(WriteGameFeedArticle WriteArticle)
    {
        // The suffix comes from DateTime.ToString() with the current culture, so its format
        // follows the host locale rather than the compact form in the comment above. Two posts by
        // one author with the same timestamp string would get the same id.
        articleId = string.Format("{0}-{1}", WriteArticle.authorId, RsTimeSystem.Now.ToString());       //"articleId" -> 게시물 아이디 : 문자열 (사용자ID + "-" + 20191025102036) +
        authorId = WriteArticle.authorId;           //"authorId" -> 글쓴이 : 문자열 (사용자ID) +
        nickname = WriteArticle.nickname;           //"nickname" -> 닉네임 : 문자열 +
        level = WriteArticle.level;                 //"level" -> 레벨 : 정수 +
        state = 0;                                  //"state" -> 게시물 상태 : (0:정상,1:차단) + 
        type = WriteArticle.type;                   //"type" -> 게시물 종류 : (0:작은소식, 1:이벤트소식, 2:유저신청) + 
        content = WriteArticle.content;             //"content" -> 내용 : 문자열 +
        // Fields the server fills in later start as empty strings rather than null.
        categoryId = string.Empty;                  //"categoryId" -> 카테고리 아이디 : 문자열 +
        regDate = RsTimeSystem.Now;                 //"regDate" -> 작성일시 : datetime +
        modDate = RsTimeSystem.Now;                 //"modDate" -> 수정일시 : datetime +
        loveCount = 0;                              //"loveCount" -> 게시물 좋아요 수 : 정수 +
        commentCount = 0;                           //"commentCount" -> 게시물 댓글 수 : 정수 +
        openLevel = WriteArticle.openLevel;         //"openLevel" -> 공개설정 : (0:전체공개 , 12:고레벨유저 ,13:유저 본인) +
        pushStep = string.Empty;                    //"pushStep" -> 푸시 진행상황 : 문자열 (0:초기 1:등록 2:진행중 3:완료) +
        lang = string.Empty;                        //"lang" -> 언어 : 문자열 +
        imageUrl = WriteArticle.imageUrl;           //"imageUrl" -> 이미지 URL(일반 정보) : 문자열 +
        preferenceType = string.Empty;              //"preferenceType" -> 유저의 글 좋아요 상태 : 문자열 - (0:무관심 1:좋아요 2:싫어요 3:신고) +
        commentYn = string.Empty;                   //"commentYn" -> 유저의 글 댓글 여부 : 문자열 - (0:무관심 1:댓글 O) +
        subscriptionState = string.Empty;           //"subscriptionState" -> 유저의 글 구독 상태 : 문자열 (0:무관심 1:구독O) +
        bestComment = string.Empty;                 //"bestComment" -> 베스트 댓글 사용자Id+date+content +
        gameFeed = string.Empty;                    //"gameFeed" -> 게사물 게임 사용피드 +
        tag = WriteArticle.tag;                     //"tag" -> 태그 의성 +
        value1 = WriteArticle.value1;               //"value1" -> 전달값1 +
        value2 = WriteArticle.value2;               //"value2" -> 전달값2 +
    }
}
