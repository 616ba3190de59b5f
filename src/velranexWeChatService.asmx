<%@ WebService Language="C#" Class="priteTor.velranexWeChatService" %>
