<%@ WebService Language="C#" Class="priteTor.ChooseBox" %>
